// Stand-in for App42's storage service: JSON documents per db and collection in the TEENPATTI_STORAGE file. Not the real SDK.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public enum Operator
    {
        EQUALS,
        INLIST
    }

    public enum OrderByType
    {
        ASCENDING,
        DESCENDING
    }

    public class Query
    {
        internal string key;
        internal object value;
        internal Operator op;

        // Compared as text; INLIST takes a list of values.
        internal bool Matches(JObject doc)
        {
            string text = StorageService.Text(doc[key]);
            IEnumerable values = op == Operator.INLIST && !(value is string) ? value as IEnumerable : null;
            if (values == null)
                return text != null && text == StorageService.Text(value);
            foreach (object v in values)
            {
                if (text != null && text == StorageService.Text(v))
                    return true;
            }
            return false;
        }
    }

    public static class QueryBuilder
    {
        public static Query Build(string key, object value, Operator op)
        {
            return new Query { key = key, value = value, op = op };
        }
    }

    public class Storage
    {
        public class JSONDocument
        {
            string docId;
            string jsonDoc;

            public JSONDocument(string docId, string jsonDoc)
            {
                this.docId = docId;
                this.jsonDoc = jsonDoc;
            }

            public string GetJsonDoc()
            {
                return jsonDoc;
            }

            public string GetDocId()
            {
                return docId;
            }
        }

        IList<JSONDocument> jsonDocList;

        public Storage(IList<JSONDocument> jsonDocList)
        {
            this.jsonDocList = jsonDocList;
        }

        public IList<JSONDocument> GetJsonDocList()
        {
            return jsonDocList;
        }
    }

    // Each call re-reads the file under an exclusive lock, writes it back after a change, then calls back at once.
    public class StorageService
    {
        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
        {
            Run(dbName, collectionName, true, callBack, docs =>
            {
                string id = Guid.NewGuid().ToString("N");
                docs[id] = JObject.Parse(json);
                return new List<JProperty> { docs.Property(id) };
            });
        }

        public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack)
        {
            Query query = QueryBuilder.Build(key, value, Operator.EQUALS);
            Run(dbName, collectionName, false, callBack, docs => docs.Properties().Where(p => query.Matches((JObject)p.Value)).ToList());
        }

        public void UpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string newJsonDoc, App42CallBack callBack)
        {
            Query query = QueryBuilder.Build(key, value, Operator.EQUALS);
            Run(dbName, collectionName, true, callBack, docs =>
            {
                JObject doc = JObject.Parse(newJsonDoc);
                List<JProperty> found = docs.Properties().Where(p => query.Matches((JObject)p.Value)).ToList();
                foreach (JProperty p in found)
                    p.Value = doc.DeepClone();
                return found;
            });
        }

        public void FindDocumentsByQuery(string dbName, string collectionName, Query query, App42CallBack callBack)
        {
            Run(dbName, collectionName, false, callBack, docs => docs.Properties().Where(p => query.Matches((JObject)p.Value)).ToList());
        }

        public void FindDocsWithQueryPagingOrderBy(string dbName, string collectionName, Query query, int max, int offset,
            string orderByKey, OrderByType orderByType, App42CallBack callBack)
        {
            Comparer<JToken> order = Comparer<JToken>.Create(Compare);
            Run(dbName, collectionName, false, callBack, docs =>
            {
                IEnumerable<JProperty> found = docs.Properties().Where(p => query.Matches((JObject)p.Value));
                found = orderByType == OrderByType.DESCENDING
                    ? found.OrderByDescending(p => p.Value[orderByKey], order)
                    : found.OrderBy(p => p.Value[orderByKey], order);
                return found.Skip(offset).Take(max).ToList();
            });
        }

        internal static string Text(object value)
        {
            if (value is JValue)
                value = ((JValue)value).Value;
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // Missing values first, then numbers by value, then the rest by text.
        static int Compare(JToken a, JToken b)
        {
            string x = Text(a), y = Text(b);
            double m, n;
            if (x == null || y == null)
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            bool xNumber = double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out m);
            bool yNumber = double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out n);
            if (xNumber && yNumber)
                return m.CompareTo(n);
            if (xNumber != yNumber)
                return xNumber ? -1 : 1;
            return string.CompareOrdinal(x, y);
        }

        static void Run(string dbName, string collectionName, bool write, App42CallBack callBack, Func<JObject, List<JProperty>> operation)
        {
            Exception error = null;
            List<Storage.JSONDocument> result = new List<Storage.JSONDocument>();
            try
            {
                using (FileStream file = Open())
                {
                    string text = new StreamReader(file, Encoding.UTF8, true, 4096, true).ReadToEnd();
                    JObject all = text.Trim().Length == 0 ? new JObject() : JObject.Parse(text);
                    JObject db = (JObject)(all[dbName] ?? (all[dbName] = new JObject()));
                    JObject docs = (JObject)(db[collectionName] ?? (db[collectionName] = new JObject()));
                    List<JProperty> found = operation(docs);
                    if (write && found.Count > 0)
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(all.ToString(Formatting.Indented));
                        file.SetLength(0);
                        file.Position = 0;
                        file.Write(bytes, 0, bytes.Length);
                    }
                    foreach (JProperty p in found)
                        result.Add(new Storage.JSONDocument(p.Name, p.Value.ToString(Formatting.None)));
                }
                if (result.Count == 0)
                    error = new App42NotFoundException("No document found in " + dbName + "/" + collectionName);
            }
            catch (Exception e)
            {
                // Any other failure, such as a parse or file error, becomes an App42Exception that
                // holds only the message. The SDK's exceptions also carry HTTP and app error
                // codes, and this stub sets none.
                error = e is App42Exception ? e : new App42Exception(e.Message);
            }
            if (error != null)
                callBack.OnException(error);
            else
                callBack.OnSuccess(new Storage(result));
        }

        // FileShare.None locks the file against the other game process; it waits up to 5 seconds.
        static FileStream Open()
        {
            string path = Environment.GetEnvironmentVariable("TEENPATTI_STORAGE");
            if (string.IsNullOrEmpty(path))
                path = "storage.json";
            for (int tries = 0; ; tries++)
            {
                try
                {
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (tries < 200)
                {
                    Thread.Sleep(25);
                }
            }
        }
    }
}
