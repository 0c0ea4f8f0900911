/*
 * Moves user info, collection lists and ad-video info from PlayerPrefsManager into three ES2
 * files, then keeps them in memory caches that the Get methods return and the Set methods
 * overwrite and persist. InitNewPlayerPrefsMgr must run first: it either loads the caches from the
 * files or migrates, and isInit stays false until that finishes. Per-country values are stored
 * under tags built from the file name, the CountryType name and, for collections, a "category"
 * suffix. Every Set call ends with PlayerPrefs.Save.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewPlayerPrefsManager
{
    public bool isInit { get; private set; }
    bool isFirst;

    string userInfoName = "userInfo.txt";
    string collectionName = "collection.txt";
    string adinfoName = "adInfoName.txt";

    Dictionary<CountryType, UserInfo> userDicCache;
    Dictionary<CountryType, List<Category>> collectDicCache;
    AdVideoInfo adVideoCache;

    /// <summary>
    /// 기존 playerPrefs 에서 파일로 내리기
    /// 
    /// - userInfo
    /// - 컬렉션 리스트
    /// - 광고 내용
    /// 
    /// 이렇게 3가지를 내리면 된다.
    /// </summary>

    public void InitNewPlayerPrefsMgr()
    {
        // Stays false while loading or migrating so callers can tell the caches are not ready yet.
        isInit = false;

        // 로컬 파일에 마이그레이션이 되어 있는가
        if (ES2_Load<bool>("migrateDone", false) && IsExitsAll())
        {
            LoadCaches();               // 모두 다 이미 되어 있마.
        }
        else
        {
            Debug.Log("[KM] MIGRATE~~");
            MigratePlayerPrefs();       // 다른게 빠진게 있으므로 다 마이그레이션,
        }

        isInit = true;
    }

    bool IsExitsAll()
    {
        if (ES2.Exists(userInfoName) && ES2.Exists(collectionName) && ES2.Exists(adinfoName))
            return true;
        return false;
    }


    /// <summary>
    /// Each block runs only when its file is absent; if a file already existed, the caches are then
    /// read from the files.
    /// </summary>
    void MigratePlayerPrefs()
    {
        if (!ES2.Exists(userInfoName))
        {
            Dictionary<CountryType, UserInfo> userDic = PlayerPrefsManager.Instance.GetUserInfoDic();
            
            foreach (var pair in userDic)
            {
                // A null hintInfo is replaced with an empty array before saving, so migrated
                // entries carry an empty array instead of null.
                if (pair.Value.hintInfo == null)
                    pair.Value.hintInfo = new int[0];

                ES2.Save<UserInfo>(pair.Value, userInfoName + "?tag=" + pair.Key);
            }
            userDicCache = userDic;
        }

        if (!ES2.Exists(collectionName))
        {
            Dictionary<CountryType, List<Category>> collectDic = PlayerPrefsManager.Instance.GetCollectingDic();
            foreach (var pair in collectDic)
            {
                for (int i = 0; i < pair.Value.Count; ++i)
                {
                    ES2.Save<Category>(pair.Value, collectionName + "?tag=" + pair.Key + "category");
                }
            }
            collectDicCache = collectDic;
        }

        if (!ES2.Exists(adinfoName))
        {
            AdVideoInfo info = PlayerPrefsManager.Instance.GetAdVideoInfo();
            ES2.Save<AdVideoInfo>(info, adinfoName);
            adVideoCache = info;
        }

        // The flag is written even when every file already existed, so the next init takes the
        // load path as long as the files remain.
        ES2.Save<bool>(true, "migrateDone");
        PlayerPrefs.Save();

        // LoadCaches rebuilds both dictionaries from the files, so when it runs it also replaces
        // any caches filled above.
        if (userDicCache == null || collectDicCache == null || adVideoCache == null)
            LoadCaches();
    }

    void LoadCaches()
    {
        userDicCache = new Dictionary<CountryType, UserInfo>();
        collectDicCache = new Dictionary<CountryType, List<Category>>();

        Debug.Log("LOAD CACHES~~");

        // When this load returns null, the value from PlayerPrefsManager is used instead and
        // written back to the file so the next load finds it.
        AdVideoInfo readInfo = ES2.Load<AdVideoInfo>(adinfoName);
        if(readInfo != null)
        {
            adVideoCache = readInfo;
        }
        else
        {
            Debug.Log("[KM] LOAD FAIL AD VIDEO INFO..");
            readInfo = PlayerPrefsManager.Instance.GetAdVideoInfo();
            ES2.Save<AdVideoInfo>(readInfo, adinfoName);
            adVideoCache = readInfo;
        }

        // Defaults are fetched up front and must hold an entry for every CountryType except None,
        // since a missing tag indexes them directly.
        Dictionary<CountryType, UserInfo> userDefaultDic = PlayerPrefsManager.Instance.InitUserInfoDic();
        Dictionary<CountryType, List<Category>> collectDefaultDic
            = PlayerPrefsManager.Instance.InitCollectingDic();
        bool hasToSave = false;
        // Each country is handled on its own: if only the English tag is absent, English gets its
        // default, the others keep their saved data, and hasToSave then rewrites every country.
        foreach(CountryType countryType in Enum.GetValues(typeof(CountryType)))
        {
            if (countryType == CountryType.None) continue;

            UserInfo userInfo = ES2_Load<UserInfo>(userInfoName + "?tag=" + countryType.ToString(), null);
            if(userInfo != null)
            {
                userDicCache.Add(countryType, userInfo);
            }
            else
            {
                hasToSave = true;
                userDicCache.Add(countryType, userDefaultDic[countryType]);
            }

            List<Category> collectList 
                = ES2_Load_List<Category>(collectionName + "?tag=" + countryType.ToString() + "category", null);
            if (collectList != null)
            {
                collectDicCache.Add(countryType, collectList);
            }
            else
            {
                hasToSave = true;
                collectDicCache.Add(countryType, collectDefaultDic[countryType]);
            }
        }

        if (hasToSave)
        {
            foreach (var pair in userDicCache)
            {
                ES2.Save<UserInfo>(pair.Value, userInfoName + "?tag=" + pair.Key);
            }
            foreach (var pair in collectDicCache)
            {
                foreach(var value in pair.Value)
                {
                    ES2.Save<Category>(pair.Value, collectionName + "?tag=" + pair.Key + "category");
                }
            }

            PlayerPrefs.Save();
        }
    }

    Dictionary<CountryType, UserInfo> LoadUserDic()
    {
        return ES2.LoadDictionary<CountryType, UserInfo>(userInfoName);
    }

    /// <summary>
    /// Returns the cache itself, not a copy, and null before InitNewPlayerPrefsMgr has run; edits
    /// to it are written to the file on the next SetNewUserInfo.
    /// </summary>
    public Dictionary<CountryType, UserInfo> GetNewUserInfoDic()
    {
        if (userDicCache != null) return userDicCache;
        return null;
    }

    public Dictionary<CountryType, List<Category>> GetNewCollectDic()
    {
        if(collectDicCache != null) return collectDicCache;
        return null;
    }

    public AdVideoInfo GetNewAdVideoInfo()
    {
        if (adVideoCache != null) return adVideoCache;
        return null;
    }

    /// <summary>
    /// Replaces the cache with the caller's dictionary and rewrites each country's tag from it, so
    /// a country left out of saveDic drops out of the cache but keeps its old saved value in the
    /// file.
    /// </summary>
    public void SetNewUserInfo(Dictionary<CountryType, UserInfo> saveDic)
    {
        userDicCache = saveDic;
        foreach(var pair in userDicCache)
        {
            ES2.Save<UserInfo>(pair.Value, userInfoName + "?tag=" + pair.Key);
        }
        PlayerPrefs.Save();
    }

    public void SetNewCollectDic(Dictionary<CountryType, List<Category>> saveDic)
    {
        collectDicCache = saveDic;
        foreach (var pair in collectDicCache)
        {
            for (int i = 0; i < pair.Value.Count; ++i)
            {
                ES2.Save<Category>(pair.Value, collectionName + "?tag=" + pair.Key + "category");
            }

        }
        PlayerPrefs.Save();
    }

    public void SetNewAdVideoInfo(AdVideoInfo saveAdVideoInfo)
    {
        adVideoCache = saveAdVideoInfo;
        ES2.Save<AdVideoInfo>(saveAdVideoInfo, adinfoName);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns defaultValue without loading when the identifier is absent; on a first run
    /// ES2_Load&lt;bool&gt;("migrateDone", false) yields false.
    /// </summary>
    public static T ES2_Load<T>(string identifier, T defaultValue)
    {
        T retVal = defaultValue;
        if (ES2.Exists(identifier))
            retVal = ES2.Load<T>(identifier);
        return retVal;
    }

    /// <summary>
    /// Same pattern for lists: LoadCaches passes null so that a missing tag shows up as null and
    /// gets its default.
    /// </summary>
    public static List<T> ES2_Load_List<T>(string identifier, List<T> defaultList)
    {
        List<T> list = defaultList;
        if (ES2.Exists(identifier))
            list = ES2.LoadList<T>(identifier);
        return list;
    }

}
