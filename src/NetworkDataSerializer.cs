/*
 * Converts a dictionary of string keys to int lists into bytes and back. The layout is an entry
 * count, then for each entry a length-prefixed key, an item count and the items, with -1 standing
 * for a null dictionary or a null list. DictDeserializer reads the fields in exactly the order
 * DictSerializer writes them.
 */
using System.Collections.Generic;
using System.IO;
using System;

public class NetworkDataSerializer {

	public NetworkDataSerializer ()
	{
	}
	
	
	
	public static byte[] DictSerializer(Dictionary<string,List<int>> data)
	{
		using(MemoryStream output = new MemoryStream())
		{
			BinaryWriter writer = new BinaryWriter(output);
			if(data == null)
			{
				writer.Write(-1);
			}else{
				writer.Write(data.Count);
				foreach(KeyValuePair<string,List<int>> entry in data)
				{
					writer.Write(entry.Key);
					if(entry.Value == null)
					{
						writer.Write(-1);
						continue;
					}
					writer.Write(entry.Value.Count);
					foreach(int item in entry.Value)
					{
						writer.Write(item);
					}
				}
			}
			writer.Flush();
			return output.ToArray();
		}
	}
	
	public static Dictionary<string,List<int>> DictDeserializer(byte[] data)
	{
		using(MemoryStream ms = new MemoryStream(data))
		{
			BinaryReader reader = new BinaryReader(ms);
			int count = reader.ReadInt32();
			if(count < 0)
			{
				return null;
			}
			Dictionary<string,List<int>> result = new Dictionary<string, List<int>>();
			for(int i=0;i<count;i++)
			{
				string key = reader.ReadString();
				int itemCount = reader.ReadInt32();
				List<int> items = null;
				if(itemCount >= 0)
				{
					// Caps the preallocation at the number of ints the remaining bytes can hold,
					// so a count of 1,000,000 with 8 bytes left reserves 2 slots; a short buffer
					// still fails inside ReadInt32.
					int capacity = (int)Math.Min(itemCount, (ms.Length - ms.Position) / sizeof(int));
					items = new List<int>(capacity);
					for(int j=0;j<itemCount;j++)
					{
						items.Add(reader.ReadInt32());
					}
				}
				// The indexer assignment lets a repeated key keep the last list read.
				result[key] = items;
			}
			return result; 
		}
	}
}
