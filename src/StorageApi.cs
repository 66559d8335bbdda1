/*
 * Keeps each user's amount in an App42 storage collection, finds documents by the fbID value in
 * the field Literals.FB_ID, and feeds the stored amount into GameManager. The insert and update
 * methods start coroutines that send an asynchronous request with a callback object. Each
 * coroutine then polls a volatile flag every frame until the callback writes a response string
 * into the shared StorageApi instance and clears the flag, and then branches to insert, update or
 * raise a StorageApiDelegates error. Amount changes queue through isUpdatingAmount. Friend and
 * single-user queries let their callbacks raise events directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using Newtonsoft.Json;

public class StorageApi : Singleton<StorageApi>
{
    /// <summary>
    /// This is the starting amount written by InsertDefaultIfFirstTime for an fbID that has no
    /// document yet, 300000 by default.
    /// </summary>
    public long defaulAmount = 300000;
    public bool isLastFriendRequest;
    public bool isAllFriendsRequested;
    public List<UserRecord> friendRequestResult;
    internal bool isErrorWhileGettingFriends;
    private ServiceAPI dbApi;
    private StorageService storageDB;
    // Cleared by the callbacks after they set the response; volatile, as they may run on another thread.
    internal volatile bool isWaitingForUserExistRequest;
    internal volatile bool isWaitingForUpdateExistRequest;
    /// <summary>
    /// It is held for a whole read-add-write in UpdateValue, so a second update waits and then
    /// reads the amount the first one wrote.
    /// </summary>
    internal volatile bool isUpdatingAmount;
    /// <summary>
    /// UserExistCallBack sets this to "UserExist" or "NotExist"; when its cast to the not-found
    /// type fails, it stays empty and the coroutines treat that as an error.
    /// </summary>
    internal string requestResponse;
    internal string updateResponse;
    // Use this for initialization
    void Awake()
    {
        this.dbApi = new ServiceAPI(Literals.API_KEY, Literals.SECRET_KEY);
        this.storageDB = this.dbApi.BuildStorageService();
    }
    void OnEnable() { }
    void OnDisable() { }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
        }
    }

    public void InsertDefault(string fbID, string emailID)
    {
        StartCoroutine(this.InsertDefaultIfFirstTime(fbID, emailID));
    }
    public void UpdateAmount(string fbID, long amount)
    {
        StartCoroutine(this.UpdateValue(fbID, amount));
    }
    public void UpdateAmountFromSendChips(string fbID, long amount)
    {
        StartCoroutine(this.UpdateValue(fbID, amount));
    }
    public IEnumerator InsertDefaultIfFirstTime(string fbID, string emailID)
    {
        // It is cleared before the request so that a response left by an earlier lookup is not
        // read as this one's answer.
        this.requestResponse = string.Empty;
        this.isWaitingForUserExistRequest = true;
        // On a match, the callback also pushes the stored score into GameManager and hides the
        // progress popup before this coroutine resumes.
        this.storageDB.FindDocumentByKeyValue(Literals.DB_NAME, Literals.DB_COLLECTION, Literals.FB_ID, fbID, new UserExistCallBack());
        // The loop yields one frame per check with no time limit, so the coroutine goes on only
        // after the callback clears the flag.
        while (this.isWaitingForUserExistRequest)
            yield return 0;
        // NotExist inserts a record with defaulAmount. UserExist needs nothing more, because the
        // callback already loaded the amount. Anything else, meaning an empty response after a
        // failed lookup, is raised as an error.
        if (this.requestResponse.Equals("NotExist"))
        {
            this.InsertNewRecord(new UserRecord(fbID, emailID, this.defaulAmount));
        }
        else if (!this.requestResponse.Equals("UserExist"))
        {
            StorageApiDelegates.RaiseErrorOnStorageOperation(this.requestResponse);
        }
        Debug.Log(this.requestResponse);
    }

    /// <summary>
    /// It adds amount to the stored USER_SCORE rather than replacing it; for example, a stored
    /// 300000 with amount -5000 writes back 295000.
    /// </summary>
    public IEnumerator UpdateValue(string fbID, long amount)
    {
        // One amount update at a time, until its write is answered, so the next reads the new amount.
        while (this.isUpdatingAmount)
            yield return 0;
        // The flag is taken right after the wait with no yield in between, so each release lets
        // one waiting coroutine through, since coroutines resume one at a time.
        this.isUpdatingAmount = true;
        this.updateResponse = string.Empty;
        this.isWaitingForUpdateExistRequest = true;
        // UserExistCallBack1 writes the whole document JSON into updateResponse instead of a
        // status word, so the current score can be read from it.
        this.storageDB.FindDocumentByKeyValue(Literals.DB_NAME, Literals.DB_COLLECTION, Literals.FB_ID, fbID, new UserExistCallBack1());
        while (this.isWaitingForUpdateExistRequest)
            yield return 0;
        // Any text other than NotExist is parsed as the stored document; NotExist also stands for
        // a failed lookup.
        if (!this.updateResponse.Equals("NotExist"))
        {
            UserRecord record = ParseJsonToUserRecord(this.updateResponse);
            record.USER_SCORE += amount;
            string newJsonDoc = ParseUserRecordToJson(record);
            this.storageDB.UpdateDocumentByKeyValue(Literals.DB_NAME, Literals.DB_COLLECTION, Literals.FB_ID, fbID, newJsonDoc, new UpdateCallBack());
            Debug.Log("Update Request");
        }
        else
        {
            // No write is sent on this branch, so the flag is released here, or every later update
            // would keep waiting.
            this.isUpdatingAmount = false;
            StorageApiDelegates.RaiseErrorOnStorageOperation(this.updateResponse);
        }
        Debug.Log(this.updateResponse);
        
    }
    /// <summary>
    /// Unlike UpdateValue, this replaces the stored score with score instead of adding to it, and
    /// it inserts a record when no document exists.
    /// </summary>
    public IEnumerator InsertIfNotElseUpdate(string fbID, string emailID, long score)
    {
        this.requestResponse = string.Empty;
        this.isWaitingForUserExistRequest = true;
        this.storageDB.FindDocumentByKeyValue(Literals.DB_NAME, Literals.DB_COLLECTION, Literals.FB_ID, fbID, new UserExistCallBack());
        while (this.isWaitingForUserExistRequest)
            yield return 0;
        if(this.requestResponse.Equals("UserExist"))
        {
            this.UpdateRecord(fbID, emailID, score);
        }
        else if(this.requestResponse.Equals("NotExist"))
        {
            this.InsertNewRecord(new UserRecord(fbID, emailID, score));
        }
        else
        {
            StorageApiDelegates.RaiseErrorOnStorageOperation(this.requestResponse);
        }        
    }
    public void GetAllFriends(List<string> users)
    {
        // On a null or empty list it only hides the progress popup: no query is sent and no
        // friend-list event is raised.
        if (users == null || users.Count == 0)
        {
            UIManager1.Instance.popupsView.HideProgressPopup();
            return;
        }
        Query q = QueryBuilder.Build(Literals.FB_ID, users, Operator.INLIST);
        // It fetches up to 1000 documents from offset 0 whose fbID is in the list, highest
        // USER_SCORE first, and AllFriendsCallBack keeps that order.
        this.storageDB.FindDocsWithQueryPagingOrderBy(Literals.DB_NAME, Literals.DB_COLLECTION, q, 1000,0, Literals.USER_SCORE, OrderByType.DESCENDING, new AllFriendsCallBack());
    }
    public void GetUserDetail(string fbID)
    {
        Query q = QueryBuilder.Build(Literals.FB_ID, fbID, Operator.EQUALS);
        // SingleUserCallBack answers with one parsed record, or with an empty record when none or
        // several documents match.
        storageDB.FindDocumentsByQuery(Literals.DB_NAME, Literals.DB_COLLECTION, q, new SingleUserCallBack());
    }
    public void InsertNewRecord(UserRecord record)
    {        
        string jsonDoc = ParseUserRecordToJson(record);
        // StorageQueryResponse loads the inserted score into GameManager and hides the progress
        // popup once the insert is answered.
        this.storageDB.InsertJSONDocument(Literals.DB_NAME, Literals.DB_COLLECTION, jsonDoc, new StorageQueryResponse());
    }
    public void UpdateRecord(string fbID, string emailID, long score)
    {        
        string jsonDoc = ParseUserRecordToJson(new UserRecord(fbID, emailID, score));
        App42Log.SetDebug(true);
        this.storageDB.UpdateDocumentByKeyValue(Literals.DB_NAME, Literals.DB_COLLECTION, Literals.FB_ID, fbID, jsonDoc, new UpdateCallBack());
    }
    public void OnFriendListReceived(List<UserRecord> record)
    {
        Debug.Log("Yes U Get It : " + record.Count);
    }
    public void OnNoFriendFound()
    {
        Debug.Log("No Friend Found");
    }
    public void ErrorOnRetrivingFriends()
    {
        Debug.Log("Error On Retriving Friends");
    }
    /// <summary>
    /// Newtonsoft maps the public properties FACEBOOK_ID, EMAIL_ID and USER_SCORE to JSON keys of
    /// the same names, in both directions.
    /// </summary>
    public static UserRecord ParseJsonToUserRecord(string json)
    {
        return JsonConvert.DeserializeObject<UserRecord>(json);
    }
    public static string ParseUserRecordToJson(UserRecord userRecord)
    {
        return JsonConvert.SerializeObject(userRecord);
    }
    #region Response classes
    #endregion
}
#region ResponseClasses
/// <summary>
/// It answers the existence lookups of InsertDefaultIfFirstTime and InsertIfNotElseUpdate through
/// requestResponse and isWaitingForUserExistRequest.
/// </summary>
public class UserExistCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storageObj = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
        if (jsonDocList.Count > 0)
        {
            // Only the first matching document counts, and its score goes into GameManager both as
            // decimal text and as a number.
            GameManager.Instance.UserAmount = string.Empty + StorageApi.ParseJsonToUserRecord(jsonDocList[0].GetJsonDoc()).USER_SCORE;
            StorageApi.Instance.requestResponse = "UserExist";
            GameManager.Instance.SetMyAmount(StorageApi.ParseJsonToUserRecord(jsonDocList[0].GetJsonDoc()).USER_SCORE);
            UIManager1.Instance.popupsView.HideProgressPopup();
        }
        else
        {
            StorageApi.Instance.requestResponse = "NotExist";
        }
        // The flag is cleared last, after requestResponse is set, so the polling coroutine never
        // resumes before the answer is there.
        StorageApi.Instance.isWaitingForUserExistRequest = false;
    }
    public void OnException(System.Exception e)
    {
        try
        {

            // An exception of another type makes this cast throw, so the catch raises a Network
            // Error event and requestResponse stays empty.
            App42NotFoundException ex = (App42NotFoundException)e;
            if (ex != null)
            {
                StorageApi.Instance.requestResponse = "NotExist";
                StorageApi.Instance.isWaitingForUserExistRequest = false;
                return;
            }
        }
        catch (System.Exception)
        {
            StorageApiDelegates.RaiseErrorOnRetrivingFriends("Network Error");
        }
        StorageApi.Instance.isWaitingForUserExistRequest = false;
        Debug.Log(e);
    }
}
/// <summary>
/// It answers UpdateValue's lookup and reports a failed request as NotExist, the same as a missing
/// document.
/// </summary>
public class UserExistCallBack1 : App42CallBack
{
    public void OnSuccess(object response)
    {
        IList<Storage.JSONDocument> jsonDocList = ((Storage)response).GetJsonDocList();
        StorageApi.Instance.updateResponse = jsonDocList.Count > 0 ? jsonDocList[0].GetJsonDoc() : "NotExist";
        StorageApi.Instance.isWaitingForUpdateExistRequest = false;
    }
    public void OnException(System.Exception e)
    {
        StorageApi.Instance.updateResponse = "NotExist";
        StorageApi.Instance.isWaitingForUpdateExistRequest = false;
        Debug.Log(e);
    }
}
/// <summary>
/// It answers InsertJSONDocument: on success the stored score goes into GameManager, and on failure
/// the popup is hidden and a storage error is raised.
/// </summary>
public class StorageQueryResponse : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storageObj = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
        for (int i = 0; i < jsonDocList.Count; i++)
        {
            App42Log.Console("objectId is " + jsonDocList[i].GetDocId());//docId  
            GameManager.Instance.UserAmount = string.Empty + StorageApi.ParseJsonToUserRecord(jsonDocList[0].GetJsonDoc()).USER_SCORE;
            GameManager.Instance.SetMyAmount(StorageApi.ParseJsonToUserRecord(jsonDocList[0].GetJsonDoc()).USER_SCORE);
            UIManager1.Instance.popupsView.HideProgressPopup();
            Debug.Log("Success");
        }
    }
    public void OnException(System.Exception e)
    {
        Debug.Log("Error" + e);
        UIManager1.Instance.popupsView.HideProgressPopup();
        StorageApiDelegates.RaiseErrorOnStorageOperation(e.Message);
    }
}
/// <summary>
/// It turns every returned document into a UserRecord and raises the friend-list event with them in
/// the order received.
/// </summary>
public class AllFriendsCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storageObj = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
        List<UserRecord> myRecords = new List<UserRecord>();
        for (int i = 0; i < jsonDocList.Count; i++)
        {
            UserRecord usr = StorageApi.ParseJsonToUserRecord(jsonDocList[i].GetJsonDoc());
            myRecords.Add(usr);            
        }
        Debug.Log("Total : "+ myRecords.Count);
        StorageApiDelegates.RaiseOnFriendListReceived(myRecords);
    }
    public void OnException(System.Exception e)                 //if no record found then Handel that                       
    {
        try
        {
            App42NotFoundException ex = (App42NotFoundException)e;
            if (ex != null)
            {
                // A not-found answer means no listed fbID has a document, and it is passed on as a
                // null list rather than as an error.
                StorageApiDelegates.RaiseOnFriendListReceived(null);
                Debug.Log("NU Sending");
                return;
            }
        }
        catch (System.Exception) {
            StorageApiDelegates.RaiseErrorOnRetrivingFriends("Network Error");
        }
        Debug.Log(e);
    }
}
/// <summary>
/// Exactly one match yields the parsed record, while zero or several yield a default UserRecord
/// with null strings and score 0.
/// </summary>
public class SingleUserCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storageObj = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
        List<UserRecord> myRecords = new List<UserRecord>();
        UserRecord record = new UserRecord();
        if (jsonDocList.Count == 1)
        {
            record = StorageApi.ParseJsonToUserRecord(jsonDocList[0].GetJsonDoc());
        }
        Debug.Log("Total : " + myRecords.Count);
        StorageApiDelegates.RaiseOnUserDetailReceived(record);
    }
    public void OnException(System.Exception e)                 //if no record found then Handel that                       
    {
        try
        {
            App42NotFoundException ex = (App42NotFoundException)e;
            if (ex != null)
            {
                StorageApiDelegates.RaiseOnUserDetailReceived(new UserRecord());
                Debug.Log("NU Sending");
                return;
            }
        }
        catch (System.Exception) {
            StorageApiDelegates.RaiseErrorOnRetrivingFriends("Network Error");
        }
        Debug.Log(e);
    }
}
#endregion
#region JSONStructure
/// <summary>
/// As a struct, a UserRecord is copied on assignment, so UpdateValue changes only its local copy
/// before serializing it.
/// </summary>
public struct UserRecord
{
    public UserRecord(string fbID, string emailID, long userScore)
    {
        this._fbID = fbID;
        this._userScore = userScore;
        this._emailID = emailID;
    }
    string _fbID;
    string _emailID;
    long _userScore;
    public string FACEBOOK_ID
    {
        get { return this._fbID; }
        set { this._fbID = value; }
    }
    public string EMAIL_ID
    {
        get { return this._emailID; }
        set { this._emailID = value; }
    }
    public long USER_SCORE
    {
        get { return this._userScore; }
        set { this._userScore = value; }
    }
}                              
/// <summary>
/// It clears isUpdatingAmount whether the write succeeds or fails, which lets the next queued
/// UpdateValue run.
/// </summary>
public class UpdateCallBack : App42CallBack
{
    public void OnSuccess(object response)
    {
        StorageApi.Instance.isUpdatingAmount = false;
        Storage storageObj = (Storage)response;
        IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
        for (int i = 0; i < jsonDocList.Count; i++)
        {
            App42Log.Console("objectId is " + jsonDocList[i].GetDocId());//docId
            App42Log.Console("jsonDoc is "  + jsonDocList[i].GetJsonDoc());
        }
    }
    public void OnException(System.Exception e)
    {
        StorageApi.Instance.isUpdatingAmount = false;
        App42Log.Console("Exception : " + e);
        StorageApiDelegates.RaiseErrorOnStorageOperation(e.Message);
    }
}
 
#endregion
