using UnityEngine;
using System.Collections.Generic;
using System;

// This is our offline data manager class, which will keep the player
// offline data personalized while the player is playing offline
// This will also will contain the namage or name of the player
// Later we can push it anywhere the system will permit
// We will add another component on this same class
// which will talk with the database and keep user score in database
// this will be quite big once since we are using 
// net api alike type of things. This will also
// allow user to not to add the template text
public class DataManager : Core.Base
{
    /// <summary>
    /// Assigned in Awake, so it is null before any DataManager wakes, and the last one to wake
    /// wins.
    /// </summary>
    public static DataManager instance;
    private string _profileName;
    private int _profilePictureID;

    // This variable user to keep track of the user saved tokens
    private float _userTokens;

    // THis variable is going to hold total templates saved
    private int _templateLength;

    private string _prefProfileName = "ProfileName";
    private string _prefProfilePictureID = "ProfilePictureID";
    private string _prefUserToken = "UserTokens";
    private string _prefTemplateLength = "TemplateLength";

    // This will keep user proile name in persistance variable
    // since we have to assign the name only once
    // this has lot of scope which if we are using external
    // login provider like FB Gmail twitter etc.
    public string ProfileName
    {
        get
        {
            // Each get reads PlayerPrefs again, so the cached field only mirrors the stored value.
            if(PlayerPrefs.HasKey(_prefProfileName))
            {
                _profileName = PlayerPrefs.GetString(_prefProfileName);
            }
            else
            {
                // An empty string means no name was ever saved.
                _profileName = string.Empty;
            }

            return _profileName;
        }

        set
        {
            _profileName = value;
            PlayerPrefs.SetString(_prefProfileName, value);
        }
    }

    // This variable holds the profile picture id
    // normaly this is in forms of sprite name starts with an capital
    // like Person and followed by a single digit or double digit number
    public int ProfilePictureID
    {
        get
        {
            if(PlayerPrefs.HasKey(_prefProfilePictureID))
            {
                _profilePictureID = PlayerPrefs.GetInt(_prefProfilePictureID);
            }
            else
            {
                // The default of 1 is returned but not stored until the setter runs.
                _profilePictureID = 1;
            }
            return _profilePictureID;
        }

        set
        {
            _profilePictureID = value;
            PlayerPrefs.SetInt(_prefProfilePictureID, value);
        }
    }

    // This variable holds the total token have by
    // the current user, this variable's value depends
    // on the game result and it's also used to buy
    // stickers and emotions
    public float UserTokens
    {
        get
        {
            if (PlayerPrefs.HasKey(_prefUserToken))
            {
                // float.Parse throws a FormatException if the stored text is not a number in the
                // current culture.
                _userTokens = float.Parse(PlayerPrefs.GetString(_prefUserToken));
            }
            else
            {
                // 30000 is returned on first run but only persisted after UserTokens is set.
                _userTokens = 30000;
            }
            
            return _userTokens;
        }

        set
        {
            _userTokens = value;
            // Stored as text with the float's default string form, about seven significant digits;
            // for example 1234567.5 is saved as "1234568". Parse and format both use the current
            // culture.
            PlayerPrefs.SetString(_prefUserToken, "" + value);
        }
    }

    // total template length we are using where to get and
    // most importantly we need this for later iteration to get and set
    public int TemplateLength
    {
        // This is a plain field, never loaded from or saved to PlayerPrefs; the template methods
        // read the stored count directly.
        get
        {
            return _templateLength;
        }

        set
        {
            _templateLength = value;
        }
    }

    // In this method we are first assigning the insance to this class since the data manager
    // is used through the game and then we are inserting the default templates if it's insert for the first time
    public override void Awake()
    {
        // base.Awake runs before this class sets its instance.
        base.Awake();
        instance = this;
        InsertDefaultTemplates();
    }

    // This method checks and insert the template if it's not saved
    private void InsertDefaultTemplates()
    {
        // The stored count is the only first-run marker; if it is deleted, defaults are written
        // again over slots 1 to 7.
        if (!PlayerPrefs.HasKey(_prefTemplateLength))
        {
            List<string> templates = new List<string>();

            templates.Add("Hi All");
            templates.Add("Well Played");
            templates.Add("JackPotTeenPati Is Good Game");
            templates.Add("Happy New Year");
            templates.Add("Play Blind");
            templates.Add("Please Play Fast");
            templates.Add("The Fun Is Here");
            PlayerPrefs.SetInt(_prefTemplateLength, templates.Count);
            // Keys are 1-based: "_prefTemplate1" up to "_prefTemplate7". The prefix is a literal
            // string, not the _pref fields.
            for (int i = 1; i <= templates.Count; i++)
            {
                PlayerPrefs.SetString("_prefTemplate" + i, templates[i - 1]);
            }
            Debug.Log(PlayerPrefs.GetInt(_prefTemplateLength));
        }
    }

    // This method returns us all the templates we have saved
    // in the local data stroage
    public List<string> GetAllTemplates(ref List<int> templatesIDs)
    {
        List<string> templates = new List<string>();

        // Slots are read up to the stored count, and a deleted slot is skipped, so the ids
        // returned can have gaps, such as 1, 2, 4.
        for (int i = 1; i <= PlayerPrefs.GetInt(_prefTemplateLength); i++)
        {
            if (PlayerPrefs.HasKey("_prefTemplate"+i))
            {
                templates.Add(PlayerPrefs.GetString("_prefTemplate"+i));
                // Ids are appended to the caller's list, which is not cleared, and they line up
                // index for index with the returned texts. The list must not be null.
                templatesIDs.Add(i);
            }
        } 

        return templates;
    }

    // This method takes the string and store it in the
    // prefferences
    public void AddNewTemplate(string templateText)
    {
        // The new text goes one past the count: with 7 stored it writes "_prefTemplate8" and the
        // count becomes 8. Deleted slots are never reused.
        int length = PlayerPrefs.GetInt(_prefTemplateLength);
        PlayerPrefs.SetInt(_prefTemplateLength, length + 1);
        PlayerPrefs.SetString("_prefTemplate" + (length + 1), templateText);
    }

    // This method while used to delete a template, but we didn;t enable this in the code
    // We don't need to enabnle this in the code it we can do it manually
    public void DeleteTemplate(int index)
    {
        // The count is not reduced, so the slot stays empty and GetAllTemplates skips it.
        if (PlayerPrefs.HasKey("_prefTemplate" + index))
        {
            PlayerPrefs.DeleteKey("_prefTemplate" + index);
        }
    }

    // This method check if the player is login with
    // the FB or not, if yee it will call the server to
    // update the server database, else this
    // will update only in the local data
    public void UpdateAmount(float amount)
    {
        if (GameManager.Instance.isLoginWithFB)
        {
            // The cast to long drops the fraction toward zero, so 12.9 is sent as 12.
            StorageApi.Instance.UpdateAmount(GameManager.Instance.iam.id, (long)amount);
        }
        else
        {
            // The new balance starts from the in-game player's totalAmountHave, not the stored
            // UserTokens. amount is added, so a negative value lowers it.
            UserTokens = GameManager.Instance.iam.totalAmountHave + amount;
        }
    }
}
