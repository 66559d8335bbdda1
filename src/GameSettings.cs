/*
 * Stores a sound on/off flag in PlayerPrefs under "IsSound" as 1 or 0, and reads as true while the
 * key has never been set.
 */
using UnityEngine;

public class GameSettings : Singleton<GameSettings> {
	
	
	private bool _isSoundOn;
	
	
	
	public bool IsSoundOn{
		get{
			if(PlayerPrefs.HasKey("IsSound"))
			{
				_isSoundOn = PlayerPrefs.GetInt("IsSound") == 1 ? true : false;
			}
			else
			{
				return true;
			}
			return _isSoundOn;
		}
		set{
			_isSoundOn = value;
			PlayerPrefs.SetInt("IsSound",_isSoundOn ? 1 : 0);
		}
	}
	
}
