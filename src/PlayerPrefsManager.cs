/*
 * Keeps the player's saved data: progress for each language (coins, last stage and level, hint
 * counts, all-clear flag), the words collected per category, ad-timing state and a set of small
 * settings. Progress, collection and ad data go either to binary files under
 * Application.persistentDataPath, with an in-memory cache, or to NewPlayerPrefsManager when its
 * isInit is set. The small settings go through EncryptedPlayerPrefs. Every setter reads the whole
 * dictionary through a getter, changes the entry for CountryManager's current country and writes
 * the whole dictionary back. Awake must run first, since it builds the file paths, the
 * EncryptedPlayerPrefs keys and newPrefsMgr that the other members use.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Globalization;

using System.Runtime.Serialization.Formatters.Binary;

public class PlayerPrefsManager : Singleton<PlayerPrefsManager>
{
	string baseFilePath;
	string userInfoFilePath;
	string collectingFilePath;
	string adInfoFilePath;

	/// <summary>
	/// Cached result of the last file read or file save. It is null until the first GetUserInfoDic
	/// call and again after DeleteAllData, which forces the next read to go back to disk.
	/// </summary>
	Dictionary<CountryType, UserInfo> userInfoDicCache;
	Dictionary<CountryType, List<Category>> collectingDicCache;

	/// <summary>
	/// Created in Awake; its isInit flag decides, on every read and write below, whether data goes
	/// to it or to the binary files.
	/// </summary>
	private NewPlayerPrefsManager newPrefsMgr;

	void Awake()
	{
		// A second copy of this singleton removes its own GameObject and stops, so only the first
		// instance sets up paths and keys.
		if (this != Instance)
		{
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		this.baseFilePath = Application.persistentDataPath;
		userInfoFilePath = baseFilePath + "/userInfo.bin";
		collectingFilePath = baseFilePath + "/collecting.bin";
		adInfoFilePath = baseFilePath + "/adInfo.bin";
		userInfoDicCache = null;
		collectingDicCache = null;
		ResetFlags();
		// EncryptedPlayerPrefs.keys is filled here before any of this class's EncryptedPlayerPrefs
		// getters or setters can be called on this instance.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

		newPrefsMgr = new NewPlayerPrefsManager();

		// Only on iPhone is the NewPlayerPrefsManager backend initialised; elsewhere newPrefsMgr
		// is created but the file backend stays in use.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			newPrefsMgr.InitNewPlayerPrefsMgr();

			// If the Korean and English entries compare equal, RepairUserInfo rebuilds every
			// country's entry and saves the result.
			if(GetUserInfoDic()[CountryType.Korean].Equals(GetUserInfoDic()[CountryType.English]))
            {
				Debug.Log("OMG!!!");
				RepairUserInfo();
            }
		}
	}

	private void RepairUserInfo()
    {
		var userInfoDic = GetUserInfoDic();
		
		var tempKorInfo = userInfoDic[CountryType.Korean];
		// Korean progress is copied field by field into a fresh UserInfo, so the new entry no
		// longer shares the object that the English entry compared equal to.
		var korInfo = new UserInfo();
		korInfo.InitUserInfo(tempKorInfo.coin, tempKorInfo.lastSL, tempKorInfo.hintInfo, tempKorInfo.isAllClear); 

		var tempEngInfo = userInfoDic[CountryType.English];
		var engInfo = new UserInfo();
		var engLsl = tempEngInfo.lastSL;
		// When the saved English stage index is past what IsOverThanMyCountry allows for English,
		// it is pulled back to that country's stage count at level 0; otherwise the saved stage is
		// kept.
		if(StageMapManager.Instance.IsOverThanMyCountry(CountryType.English, tempEngInfo.lastSL.stageIdx))
			engLsl = new StageLevel(StageMapManager.Instance.GetStageCnt(CountryType.English), 0);
		engInfo.InitUserInfo(tempEngInfo.coin, engLsl, tempEngInfo.hintInfo, tempEngInfo.isAllClear);

		var tempJpaInfo = userInfoDic[CountryType.Japanese];
		var jpaInfo = new UserInfo();
		var jpaLsl = tempJpaInfo.lastSL;
		if (StageMapManager.Instance.IsOverThanMyCountry(CountryType.Japanese, tempJpaInfo.lastSL.stageIdx))
			jpaLsl = new StageLevel(StageMapManager.Instance.GetStageCnt(CountryType.Japanese), 0);
		jpaInfo.InitUserInfo(tempJpaInfo.coin, jpaLsl, tempJpaInfo.hintInfo, tempJpaInfo.isAllClear);

		// Both Chinese entries are reset to the same defaults used for a new player: 200 coins,
		// stage 0 level 0, no hints, not cleared.
		var newSclInfo = new UserInfo();
		newSclInfo.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);

		var newTclInfo = new UserInfo();
		newTclInfo.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);

		userInfoDic[CountryType.Korean] = korInfo;
		userInfoDic[CountryType.English] = engInfo;
		userInfoDic[CountryType.Japanese] = jpaInfo;
		// The dictionary always holds the Chinese entries already, so they are replaced, not added.
		userInfoDic[CountryType.SimpleChniese] = newSclInfo;
		userInfoDic[CountryType.TraditionalChniese] = newTclInfo;

		SaveUserInfo(userInfoDic);
	}

	public void ResetFlags()
	{
	}

	/// <summary>
	/// Player pref(파일에 저장되어있는값)해당 값들을 삭제.
	/// </summary>
	public void DeleteAllData()
	{
		// Missing files are skipped, so calling this twice is harmless; after it, the next read
		// finds no file and writes fresh defaults.
		DeleteByFilePath(userInfoFilePath);
		DeleteByFilePath(collectingFilePath);
		DeleteByFilePath(adInfoFilePath);
		userInfoDicCache = null;
		collectingDicCache = null;

		// This also wipes every EncryptedPlayerPrefs setting stored by the methods further down.
		PlayerPrefs.DeleteAll();
	}

	private void DeleteByFilePath(string filePath)
    {
		var fileInfo = new FileInfo(filePath);
		if(fileInfo.Exists)
        {
			fileInfo.Delete();
        }
    }

	public int GetCoin()
	{
		return GetUserInfoByCurrCountry().coin;
	}

	public StageLevel GetLastStageLevel()
	{
		return GetUserInfoByCurrCountry().lastSL;
	}

	public int[] GetHint()
	{
		return GetUserInfoByCurrCountry().hintInfo;
	}

	public bool GetAllClear()
	{
		return GetUserInfoByCurrCountry().isAllClear;
	}

	/// <summary>
	/// Throws if the current country has no entry, which CheckAllUserInfo prevents for every
	/// country except None.
	/// </summary>
	UserInfo GetUserInfoByCurrCountry()
	{
		var ct = CountryManager.Instance.currCountryType;
		var userDic = GetUserInfoDic();
		return userDic[ct];
	}

	public void SetCoin(int coin)
	{
		var ct = CountryManager.Instance.currCountryType;
		var userDic = GetUserInfoDic();
		userDic[ct].coin = coin;
		SaveUserInfo(userDic);
	}

	public void SetLastStageLevel(int lastStage, int lastLevel)
	{
		var ct = CountryManager.Instance.currCountryType;
		var userDic = GetUserInfoDic();
		StageLevel updateField = new StageLevel(lastStage, lastLevel);
		userDic[ct].lastSL = updateField;
		SaveUserInfo(userDic);
	}

	/// <summary>
	/// With both arguments left at -1, each country's last stage becomes its full stage count at
	/// level 0. Otherwise lastStage is clamped per country, e.g. lastStage 50 with 30 Korean stages
	/// gives Korean stage 30, while a country with 60 stages keeps 50. A lastLevel of -1 always
	/// becomes 0.
	/// </summary>
	public void SetAllClearLevel(int lastStage = -1, int lastLevel = -1)
    {
		var userDic = GetUserInfoDic();
		var stageKorCount = StageMapManager.Instance.stageKor.Length;
		var stageEngCount = StageMapManager.Instance.stageEng.Length;
		var stageJpaCount = StageMapManager.Instance.stageJpa.Length;
		var stageScnCount = StageMapManager.Instance.stageScn.Length;
		var stageTcnCount = StageMapManager.Instance.stageTcn.Length;

		var currLevel = lastLevel == -1 ? 0 : lastLevel;

		if (lastStage == -1)
		{
			userDic[CountryType.Korean].lastSL = new StageLevel(stageKorCount, currLevel);
			userDic[CountryType.English].lastSL = new StageLevel(stageEngCount, currLevel);
			userDic[CountryType.Japanese].lastSL = new StageLevel(stageJpaCount, currLevel);
			userDic[CountryType.SimpleChniese].lastSL = new StageLevel(stageScnCount, currLevel);
			userDic[CountryType.TraditionalChniese].lastSL = new StageLevel(stageTcnCount, currLevel);
		}
		else
        {
			userDic[CountryType.Korean].lastSL = new StageLevel(Mathf.Clamp(lastStage, 0, stageKorCount), currLevel);
			userDic[CountryType.English].lastSL = new StageLevel(Mathf.Clamp(lastStage, 0, stageEngCount), currLevel);
			userDic[CountryType.Japanese].lastSL = new StageLevel(Mathf.Clamp(lastStage, 0, stageJpaCount), currLevel);
			userDic[CountryType.SimpleChniese].lastSL = new StageLevel(Mathf.Clamp(lastStage, 0, stageScnCount), currLevel);
			userDic[CountryType.TraditionalChniese].lastSL = new StageLevel(Mathf.Clamp(lastStage, 0, stageTcnCount), currLevel);
		}
		SaveUserInfo(userDic);
    }

	/// <summary>
	/// The hint array is created only when it is null or empty, with ansCnt zeros; later calls
	/// reuse the existing array and ignore ansCnt. Example: an empty array with ansCnt 4, idx 2,
	/// add 1 becomes [0,0,1,0]. An idx outside the array throws.
	/// </summary>
	public void SetHint(int ansCnt, int idx, int add)
	{
		var ct = CountryManager.Instance.currCountryType;
		var userDic = GetUserInfoDic();
		var hInfo = userDic[ct].hintInfo;
		if (hInfo == null || hInfo.Length == 0)
		{
			hInfo = new int[ansCnt];
			for (int i = 0; i < hInfo.Length; i++)
			{
				hInfo[i] = 0;
			}
		}
		hInfo[idx] = hInfo[idx] + add;
		userDic[ct].hintInfo = hInfo;
		SaveUserInfo(userDic);
	}

	/// <summary>
	/// Resetting to an empty array makes the next SetHint allocate a new array sized by its ansCnt.
	/// </summary>
	public void ClearHint()
    {
		var ct = CountryManager.Instance.currCountryType;
		var userDic = GetUserInfoDic();

		userDic[ct].hintInfo = new int[] { };
		SaveUserInfo(userDic);
	}

	public void SetAllClear(bool isAllClear)
	{
		var ct = CountryManager.Instance.currCountryType;
		var userDic = GetUserInfoDic();
		userDic[ct].isAllClear = isAllClear;
		SaveUserInfo(userDic);
	}

	/// <summary>
	/// On the newPrefsMgr path the cache is left untouched, which is consistent because
	/// GetUserInfoDic also bypasses the cache there.
	/// </summary>
	void SaveUserInfo(Dictionary<CountryType, UserInfo> saveDic)
	{
		if (newPrefsMgr.isInit)
		{
			newPrefsMgr.SetNewUserInfo(saveDic);
			return;
		}

		this.userInfoDicCache = saveDic;
		// The whole dictionary for all countries is rewritten on every save, replacing the file's
		// contents.
		BinarySerialize(saveDic, this.userInfoFilePath);
	}

	public Dictionary<CountryType, UserInfo> GetUserInfoDic()
	{
		if (newPrefsMgr.isInit)
		{
			return newPrefsMgr.GetNewUserInfoDic();
		}

		if (this.userInfoDicCache != null)
		{
			return userInfoDicCache;
		}

		// Both fallbacks are built before the call. A missing file gets InitUserInfoDic's defaults
		// written to disk; an unreadable file returns ErrorReturnDic, which is cached but not
		// written until the next save.
		var userInfoDic = BinaryDeserialize<Dictionary<CountryType, UserInfo>>(this.userInfoFilePath
			, InitUserInfoDic(), ErrorReturnDic());
		// Entries absent from an older or damaged file are filled in before caching, so callers
		// can index any country other than None.
		CheckAllUserInfo(userInfoDic);
		userInfoDicCache = userInfoDic;
		return userInfoDic;
	}

	void CheckAllUserInfo(Dictionary<CountryType, UserInfo> userDic)
	{
		var ctArr = System.Enum.GetValues(typeof(CountryType));
		foreach (CountryType ct in ctArr)
		{
			if (ct == CountryType.None || userDic.ContainsKey(ct)) continue;

			var ui = new UserInfo();
			ui.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
			userDic.Add(ct, ui);
		}
	}

	public Dictionary<CountryType, UserInfo> InitUserInfoDic()
	{
		var userDic = new Dictionary<CountryType, UserInfo>();
		var eng = new UserInfo();
		eng.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
		userDic.Add(CountryType.English, eng);

		var kor = new UserInfo();
		kor.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
		userDic.Add(CountryType.Korean, kor);

		var jpa = new UserInfo();
		jpa.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
		userDic.Add(CountryType.Japanese, jpa);
				
		var scn = new UserInfo();
		scn.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
		userDic.Add(CountryType.SimpleChniese, scn);

		var tcn = new UserInfo();
		tcn.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
		userDic.Add(CountryType.TraditionalChniese, tcn);

		return userDic;
	}

	Dictionary<CountryType, UserInfo> ErrorReturnDic()
    {
		var userDic = new Dictionary<CountryType, UserInfo>();
		var kor = new UserInfo();
		// On a read error, Korean, English and Japanese start at 3000 coins and stage 10, while
		// both Chinese entries get the ordinary new-player defaults of 200 coins and stage 0.
		kor.InitUserInfo(3000, new StageLevel(10, 0), new int[] { }, false);
		userDic.Add(CountryType.Korean, kor);

		var eng = new UserInfo();
		eng.InitUserInfo(3000, new StageLevel(10, 0), new int[] { }, false);
		userDic.Add(CountryType.English, eng);

		var jpa = new UserInfo();
		jpa.InitUserInfo(3000, new StageLevel(10, 0), new int[] { }, false);
		userDic.Add(CountryType.Japanese, jpa);

		var scn = new UserInfo();
		scn.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
		userDic.Add(CountryType.SimpleChniese, scn);

		var tcn = new UserInfo();
		tcn.InitUserInfo(200, new StageLevel(0, 0), new int[] { }, false);
		userDic.Add(CountryType.TraditionalChniese, tcn);


		return userDic;
	}

	public List<Category> GetCollecting()
	{
		var ct = CountryManager.Instance.currCountryType;
		var collectDic = GetCollectingDic();
		return collectDic[ct];
	}

	public void SetCollecting(string newWord)
	{
		var ct = CountryManager.Instance.currCountryType;
		var collectingDic = GetCollectingDic();
		// The word is appended to the first category whose name matches the one CollectingManager
		// returns. If none matches, nothing is added but the dictionary is still saved. Duplicates
		// are not checked here; IsAlreadyWord does that.
		var currCategoryName = CollectingManager.Instance.FindCategory(newWord);
		for (int i = 0; i < collectingDic[ct].Count; i++)
		{
			if (collectingDic[ct][i].name == currCategoryName)
			{
				collectingDic[ct][i].elementList.Add(newWord);
				break;
			}
		}
		// On the file path, the cache is assigned the dictionary that was read, possibly already
		// the cached one, and then written to disk.
		this.collectingDicCache = collectingDic;

		if (newPrefsMgr.isInit)
		{
			newPrefsMgr.SetNewCollectDic(collectingDic);
		}
		else
        {
			BinarySerialize(collectingDic, this.collectingFilePath);
		}
	}

	public Dictionary<CountryType, List<Category>> GetCollectingDic()
	{
		if (newPrefsMgr.isInit)
		{
			return newPrefsMgr.GetNewCollectDic();
		}
		if (this.collectingDicCache != null)
		{
			return this.collectingDicCache;
		}

		// The same InitCollectingDic result shape is used whether the file is missing or cannot be
		// read, so a read error yields empty categories rather than special values.
		var temp = BinaryDeserialize<Dictionary<CountryType, List<Category>>>(this.collectingFilePath
			, InitCollectingDic(), InitCollectingDic());
		CheckAllCollectingInfo(temp);
		this.collectingDicCache = temp;

		return temp;
	}

	/// <summary>
	/// Each missing country gets the category names from CollectingManager.collectDic with empty
	/// word lists, which requires collectDic to hold that country.
	/// </summary>
	void CheckAllCollectingInfo(Dictionary<CountryType, List<Category>> collectingDic)
	{
		var tempCollectingDic = CollectingManager.Instance.collectDic;
		var ctArr = System.Enum.GetValues(typeof(CountryType));
		foreach (CountryType ct in ctArr)
		{
			if (ct == CountryType.None || collectingDic.ContainsKey(ct)) continue;

			collectingDic.Add(ct, new List<Category>());
			for (int i = 0; i < tempCollectingDic[ct].Count; i++)
			{
				var c = new Category();
				c.elementList = new List<string>();
				c.name = tempCollectingDic[ct][i].name;
				collectingDic[ct].Add(c);
			}
		}
	}

	/// <summary>
	/// Mirrors CollectingManager.collectDic: one entry per country it holds, each category keeping
	/// its name but starting with no collected words.
	/// </summary>
	public Dictionary<CountryType, List<Category>> InitCollectingDic()
	{
		var collectingDic = new Dictionary<CountryType, List<Category>>();
		var tempCollectingDic = CollectingManager.Instance.collectDic;
		foreach (var pair in tempCollectingDic)
		{
			CountryType ct = pair.Key;
			collectingDic.Add(ct, new List<Category>());
			for (int i = 0; i < tempCollectingDic[ct].Count; i++)
			{
				var c = new Category();
				c.elementList = new List<string>();
				c.name = tempCollectingDic[ct][i].name;
				collectingDic[ct].Add(c);
			}
		}
		return collectingDic;
	}

	/// <summary>
	/// Searches every category of the current country in order and stops at the first exact string
	/// match.
	/// </summary>
	public bool IsAlreadyWord(string word)
	{
		var currentCollectDic = GetCollecting();
		for (int i = 0; i < currentCollectDic.Count; i++)
		{
			for (int j = 0; j < currentCollectDic[i].elementList.Count; j++)
			{
				if (word == (currentCollectDic[i].elementList[j]))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A category counts as done when its collected word count equals the word count of the entry
	/// at the same index in CollectingManager.currCollectList.
	/// </summary>
	public int GetCollectingDoneIdx(string word)
	{
		var currCategory = CollectingManager.Instance.FindCategory(word);
		var currentCollectDic = GetCollecting();

		var totalCollectList = CollectingManager.Instance.currCollectList;
		for (int i = 0; i < currentCollectDic.Count; i++)
		{
			if (currentCollectDic[i].name == currCategory
				&& currentCollectDic[i].elementList.Count == totalCollectList[i].elementList.Count)
				return i;
		}
		return 99; // 모든 Category를 Clear 하지 못했다는 의미 
	}

	public void SetAdVideoInfo(AdVideoInfo adInfo)
    {
		if(newPrefsMgr.isInit)
        {
			newPrefsMgr.SetNewAdVideoInfo(adInfo);
        }
		else
        {
			BinarySerialize(adInfo, adInfoFilePath);
		}
    }

	public AdVideoInfo GetAdVideoInfo()
    {
		if (newPrefsMgr.isInit)
        {
			return newPrefsMgr.GetNewAdVideoInfo();
        }
		else
        {
			// InitAdVideoInfo runs twice here, once for the missing-file case and once for the
			// error case. Each time resetTime is GlobalValue.adCoolTimeHour hours after the moment
			// of the call.
			return BinaryDeserialize(adInfoFilePath, InitAdVideoInfo(), InitAdVideoInfo());
        }
    }

	AdVideoInfo InitAdVideoInfo()
    {
		return new AdVideoInfo
		{
			isFirstShowAd = true,
			todayAdCount = 0,
			resetTime = System.DateTime.Now.AddHours(GlobalValue.adCoolTimeHour)
		};
    }

	/// <summary>
	/// FileMode.Create truncates an existing file, so the file always holds only the latest object.
	/// </summary>
	void BinarySerialize<T>(T t, string filePath)
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream stream = new FileStream(filePath, FileMode.Create);
		binaryFormatter.Serialize(stream, t);
		stream.Close();
	}

	/// <summary>
	/// Never throws on a bad file: any deserialization failure, including a cast to the wrong type,
	/// returns errorReturn. A missing file is created from defaultT first.
	/// </summary>
	T BinaryDeserialize<T>(string filePath, T defaultT = default(T), T errorReturn = default(T))
	{
		if (File.Exists(filePath) == false)
		{
			BinarySerialize(defaultT, filePath);
			return defaultT;
		}
		try
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream stream = new FileStream(filePath, FileMode.Open))
			{
				T t = (T)bf.Deserialize(stream);
				return t;
			}
		}
		catch
		{
			return errorReturn;
		}
	}

	public TutorialStep GetTutorialStep()
	{
		// With no saved value, the tutorial step is the enum member whose value is 0.
		int ts = EncryptedPlayerPrefs.GetInt("Tutorial", 0);
		return (TutorialStep)ts;
	}

	public void SetTutorialStep(TutorialStep tutoStep)
	{
		EncryptedPlayerPrefs.SetInt("Tutorial", (int)tutoStep);
	}

	public bool GetSoundSetting()
    {
		return EncryptedPlayerPrefs.GetInt("Sound", 1) == 1 ? true : false;
	}

	public void SetSoundSetting(bool isOn)
    {
		EncryptedPlayerPrefs.SetInt("Sound", isOn ? 1 : 0);
    }

	public CountryType GetCountryType()
    {
		return (CountryType)EncryptedPlayerPrefs.GetInt("CountryType", (int)CountryType.None);
    }

	public void SetCountryType(CountryType ct)
    {
		EncryptedPlayerPrefs.SetInt("CountryType", (int)ct);
    }

	/// <summary>
	/// The flag is stored inverted: marking the tutorial done saves 0, and the default of 1 means
	/// it can still be shown.
	/// </summary>
	public bool GetCanKoreanSpecialTuto()
    {
		return EncryptedPlayerPrefs.GetInt("KoreanSpecialTuto", 1) == 1 ? true : false;
	}

	public void SetCanKoreanSpecialTuto(bool isDone)
    {
		EncryptedPlayerPrefs.SetInt("KoreanSpecialTuto", isDone ? 0 : 1);
	}

	public bool GetCanChineseSpecialTuto()
    {
		return EncryptedPlayerPrefs.GetInt("ChineseSpectialTuto", 1) == 1;
	}

	public void SetCanChineseSpecialTuto(bool isDone)
    {
		EncryptedPlayerPrefs.SetInt("ChineseSpectialTuto", isDone? 0 : 1);
    }

	/// <summary>
	/// Returns true for every stage up to and including the saved index. With nothing saved the
	/// index is -1, so even stage 0 reports false.
	/// </summary>
	public bool GetIsEnteredStage(int stageIdx)
    {
		var enterdStageIdx = EncryptedPlayerPrefs.GetInt("EnteredStageIdx", -1);
		if (stageIdx > enterdStageIdx)
        {
			return false;
		}
		return true;
    }

	public void SetIsEnteredStage(int enteredStageIdx)
    {
		EncryptedPlayerPrefs.SetInt("EnteredStageIdx", enteredStageIdx);
	}

	public void AddVisitedSelectLevel(int add)
    {
		var num = GetVisitedSelectLevel();
		EncryptedPlayerPrefs.SetInt("canShowCoinAdPopup", ++num);
    }

	public int GetVisitedSelectLevel()
    {
		return EncryptedPlayerPrefs.GetInt("canShowCoinAdPopup", 0);
    }

	public void SetCoinAdDateTime(System.DateTime dateTime)
    {
		// The date is stored in the invariant culture's format, so a change of device language
		// does not break the parse.
		EncryptedPlayerPrefs.SetString("coinAdTime", dateTime.ToString(CultureInfo.InvariantCulture));
    }

	public System.DateTime GetCoinAdDateTime()
    {
		// When nothing is stored, the current time is used, so a fresh install reads as if the
		// coin ad was just shown.
		return System.DateTime.Parse(EncryptedPlayerPrefs.GetString("coinAdTime", System.DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }

	public void SetIntersitialDateTime(System.DateTime dateTime)
    {
		EncryptedPlayerPrefs.SetString("intersitialTime", dateTime.ToString(CultureInfo.InvariantCulture));
	}

	public System.DateTime GetIntersitialDateTime()
    {
		// Same fallback as the coin ad time: with no stored value, the interstitial time is the
		// current moment.
		return System.DateTime.Parse(EncryptedPlayerPrefs.GetString("intersitialTime", System.DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
	}

	public bool GetIsRemovedAd()
    {
		return EncryptedPlayerPrefs.GetInt("isRemovedAd", 0) == 1 ? true : false;
    }

	public void SetIsRemovedAd(bool isRemove)
    {
		EncryptedPlayerPrefs.SetInt("isRemovedAd", isRemove ? 1 : 0);
    }

	/// <summary>
	/// Losing focus schedules the Android local pushes; regaining focus cancels all of them.
	/// </summary>
	public void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
			StartNotification();
		else
			Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
	}

	void OnApplicationQuit()
	{
		StartNotification();
	}

	/// <summary>
	/// Pending notifications are cancelled before new ones are set, so each call starts from an
	/// empty schedule.
	/// </summary>
	void StartNotification()
	{
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
		Assets.SimpleAndroidNotifications.NotificationManager.AndroidSetLocalPushs();
	}
}
