/*
 * Plays the game's start from scripted taps and checks what each screen printed and what was
 * saved. Run feeds newline-separated taps to Program.Run, captures the console and splits it into
 * one screen per tap. Application, the PlayerPrefsManager singleton and GlobalValue are shared
 * static state, so each test resets Application in the constructor and calls Program.Launch to
 * reload saved data from disk. Tests that need a save set up first launch, write through Prefs,
 * then run taps or launch again to read it back.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

// Each use of the game first, run through the start's own scenes, then the rules it rests on.
// The engine stand-in is static: the tests run one at a time, each with its own save folder.
public class GameTests : IDisposable {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own folder under the temp
	/// path; the Guid keeps folders from colliding between runs.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "wordtower-" + Guid.NewGuid());

	/// <summary>
	/// Application's fields are static and some tests change the platform or language, so the
	/// constructor puts them back to Android and English before each test.
	/// </summary>
	public GameTests() {
		Application.persistentDataPath = dir;
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.English;
	}

	public void Dispose() {
		// The recursive delete removes every save file a test wrote, including the ES2 text files.
		Directory.Delete(dir, true);
	}

	// The start's output split by tap: [0] is the first screen, [n] what tap n printed.
	static string[] Run(string taps, params string[] args) {
		var output = new StringWriter();
		TextWriter console = Console.Out;
		// Console is redirected only while Program.Run reads the taps.
		Console.SetOut(output);
		try {
			Program.Run(args, new StringReader(taps));
		} finally {
			Console.SetOut(console);
		}
		// Each tap's output begins after the "\n> " prompt, so taps that were never read add no
		// piece. For "start\nback\nback\nstage 1" the second back quits and only four pieces come
		// back.
		return output.ToString().Split("\n> ");
	}

	/// <summary>
	/// Shorthand for the singleton, which is reloaded by each Program.Launch.
	/// </summary>
	static PlayerPrefsManager Prefs { get { return PlayerPrefsManager.Instance; } }

	/// <summary>
	/// Sets the current stage and level in GlobalValue before InitWordTower runs, so the two
	/// arguments choose which tower is built.
	/// </summary>
	static WordTower Tower(int stageIdx, int levelIdx) {
		GlobalValue.currStageIdx = stageIdx;
		GlobalValue.currLevelIdx = levelIdx;
		// Each call instantiates a new copy of the Stages/Stage1_new prefab from Resources, so
		// towers from earlier calls are untouched.
		WordTower tower = UnityEngine.Object.Instantiate(Resources.Load<WordTower>("Stages/Stage1_new"));
		tower.InitWordTower();
		return tower;
	}

	static UnityEngine.UI.Button Button(WordTower tower, int levelIdx) {
		// A level's button is the child of btnRoot at that level's index.
		return tower.btnRoot.GetChild(levelIdx).GetComponent<UnityEngine.UI.Button>();
	}

	[Fact]
	public void StageScreenOpensOnTheSavedStage() {
		Application.systemLanguage = SystemLanguage.Korean;
		Program.Launch();
		// The save is written after Launch so the first screen opens on stage index 1, shown as
		// stage 2 with level index 2 as progress 2 of 4.
		Prefs.SetLastStageLevel(1, 2);
		string screen = Run("")[0];
		Assert.Contains("StageName: 스테이지 2", screen);
		Assert.Contains("StageProgress: <color=white>2</color><color=#e0b8ff>/4</color>", screen);
		Assert.Contains("Coin: 200", screen);
		Assert.Contains("SoundToggle: on", screen);
		Assert.Contains("popup: SettingTuto", screen);
		Assert.Contains("interstitial shown", screen);
	}

	[Fact]
	public void FirstRunPopupsShowOnceAndTheSettingTutorialOnlyForLanguagePackCountries() {
		string[] screens = Run("start\nback");
		// Under the default English language the setting tutorial never appears, while in Korean
		// it pops up on the first screen.
		Assert.DoesNotContain("SettingTuto", string.Join("", screens));
		// Across the start and back taps the interstitial appears exactly once.
		Assert.Single(screens, s => s.Contains("interstitial shown"));
	}

	[Fact]
	public void BrowsingStagesShowsTitleAndProgress() {
		string[] screens = Run("stage 1\nstage 10");
		Assert.Contains("StageName: Stage 2\n  StageProgress: <color=white>0</color><color=#e0b8ff>/4</color>", screens[1]);
		Assert.DoesNotContain("Big:", screens[1]);
		// Stage index 10 is shown as Stage 1 with a Big line and a /0 total in a different colour,
		// while index 1 is shown as Stage 2 of 4.
		Assert.Contains("StageName: Stage 1\n  StageProgress: <color=white>0</color><color=#9fd4ff>/0</color>\n  Big: BIG", screens[2]);
	}

	[Fact]
	public void StageInfoPutsTheBigWordInChineseTitlesAndCountsProgressByTheSavedStage() {
		Program.Launch();
		Prefs.SetLastStageLevel(1, 2);
		string[] screens = Run("stage 0\nstage 2");
		// With the save at stage 1, stage 0 shows progress 3, while stage 2, past the save, shows
		// 0 of 0.
		Assert.Contains("<color=white>3</color>", screens[1]);
		Assert.Contains("<color=white>0</color><color=#9fd4ff>/0</color>", screens[2]);

		Application.systemLanguage = SystemLanguage.ChineseSimplified;
		// In Simplified Chinese stage 10 gets the 第1大章 title and stage 9 the 第10章 title, with no
		// Big line.
		screens = Run("stage 10\nstage 9");
		Assert.Contains("StageName: 第1大章", screens[1]);
		Assert.Contains("StageName: 第10章", screens[2]);
		Assert.DoesNotContain("Big:", string.Join("", screens));
	}

	[Fact]
	public void StartIsRefusedPastTheSavedProgressElseTheLevelScreenOpens() {
		// On a fresh save starting stage 1 is refused and stays on the stage screen, while stage 0
		// opens the level screen and counts one visit.
		string[] screens = Run("stage 1\nstart\nstage 0\nstart");
		Assert.Contains("LastStage is lower than currStageIdx", screens[2]);
		Assert.Contains("[SelectStage]", screens[2]);
		Assert.Contains("[SelectLevel]", screens[4]);
		Assert.Equal(1, Prefs.GetVisitedSelectLevel());
	}

	[Fact]
	public void StartIsRefusedForAPageWithNoMap() {
		Program.Launch();
		// With no arguments SetAllClearLevel saves stage 2 level 0, so stage 2 is reachable but
		// its start is still refused.
		Prefs.SetAllClearLevel();
		string[] screens = Run("stage 2\nstart");
		Assert.Contains("Can't stage load!", screens[2]);
		Assert.Contains("[SelectStage]", screens[2]);
	}

	[Fact]
	public void LevelScreenShowsTheTowerScrolledToTheCurrentLevelWithDriftingClouds() {
		Program.Launch();
		// With the save at stage 0 level 1, the third button is locked and the scroll sits at
		// -100.
		Prefs.SetLastStageLevel(0, 1);
		string[] screens = Run("start\nwait 1");
		Assert.Contains("Label: Level 1\n  Label: Level 2\n  Label: Level 3 (can't press)", screens[1]);
		Assert.Contains("LevelLabel: Level 3", screens[1]);
		Assert.Equal(-100, GameObject.Find("LevelScroll").transform.localPosition.y);
		// After one second of waiting the cloud has drifted right of -300.
		Assert.True(GameObject.Find("Cloud1").transform.localPosition.x > -300);
	}

	[Fact]
	public void WordTowerSplitsClearedCurrentAndLockedLevelsAndClampsItsScroll() {
		Program.Launch();
		Prefs.SetLastStageLevel(1, 1);
		// Save at stage 1 level 1: every button of stage 0 is open, while stage 1 has button 0
		// open, button 1 marked with the start icon and button 2 locked.
		WordTower cleared = Tower(0, 0), current = Tower(1, 1);
		Assert.All(Enumerable.Range(0, 3), i => Assert.True(Button(cleared, i).interactable));
		Assert.True(Button(current, 0).interactable);
		Assert.True(current.btnRoot.GetChild(1).Find("StartIcon").gameObject.activeSelf);
		Assert.False(Button(current, 2).interactable);
		// A far level index clamps the scroll: stage 1 stops at -3200, stage 0 stays at 0, and
		// stage 10 stops at -9200.
		Assert.Equal(-3200, Tower(1, 50).transform.Find("LevelScroll").localPosition.y);
		Assert.Equal(0, Tower(0, 50).transform.Find("LevelScroll").localPosition.y);
		Prefs.SetLastStageLevel(0, 0);
		Assert.False(Button(Tower(1, 0), 0).interactable);
		Prefs.SetLastStageLevel(10, 0);
		Assert.Equal(-9200, Tower(10, 95).transform.Find("LevelScroll").localPosition.y);
	}

	[Fact]
	public void CoinAdPopupShowsOnTheSecondVisitThenAfterTheDelay() {
		// Three visits to the level screen: the popup shows only on the second visit.
		string[] screens = Run("start\nback\nstart\nback\nstart");
		Assert.DoesNotContain("CoinAdPopup", screens[1]);
		Assert.Contains("popup: CoinAdPopup", screens[3]);
		Assert.DoesNotContain("CoinAdPopup", screens[5]);
		// Moving the saved time back by the delay plus five seconds makes the popup due again on
		// the next visit.
		Prefs.SetCoinAdDateTime(DateTime.Now.AddSeconds(-GlobalValue.coinAdPopupDelaySec - 5));
		Assert.Contains("popup: CoinAdPopup", Run("start")[1]);
	}

	[Fact]
	public void PickingALevelAsksForInGameButALockedButtonDoesNothing() {
		Program.Launch();
		Prefs.SetLastStageLevel(0, 1);
		// Tapping locked level 2 asks for no scene, while level 0 asks for InGame and sets
		// currLevelIdx to 0.
		string[] screens = Run("start\nlevel 2\nlevel 0");
		Assert.DoesNotContain("InGame", screens[2]);
		Assert.Contains("scene asked for: InGame", screens[3]);
		Assert.Equal(0, GlobalValue.currLevelIdx);
	}

	[Fact]
	public void BackGoesFromTheLevelScreenToTheStageScreenAndThenQuits() {
		string[] screens = Run("start\nback\nback\nstage 1");
		Assert.Contains("[SelectLevel]", screens[1]);
		Assert.Contains("[SelectStage]", screens[2]);
		Assert.Equal(4, screens.Length);
		Assert.EndsWith("(quit)\n", screens[3]);
	}

	[Fact]
	public void HelpShowsTheTutorialInTheCurrentLanguageWithOneAnimationAPage() {
		Application.systemLanguage = SystemLanguage.Korean;
		// "page 2" is a zero-based index, so it shows the third page, and only that page animates.
		string[] screens = Run("help\npage 2");
		Assert.Contains("popup: TutorialPopup\n  Page1 animates Korean\n  Desc: 글자를 이어서 단어를 만드세요.\n  Letter1: 나", screens[1]);
		Assert.Contains("Page3 animates Korean", screens[2]);
		Assert.Single(screens[2].Split('\n'), l => l.Contains("animates"));
	}

	[Fact]
	public void CreditAndCollectPopupsOpen() {
		string[] screens = Run("credit\ncollect");
		Assert.Contains("popup: CreditPopup", screens[1]);
		Assert.Contains("popup: CollectPopup", screens[2]);
	}

	[Fact]
	public void SoundOffIsAppliedAtOnceAndAtTheNextStart() {
		// Turning sound off mutes at once, and the next run starts with the toggle off, the BGM
		// muted and the tap sound muted.
		Assert.Contains("[Sound] muted", Run("sound off")[1]);
		string[] screens = Run("help");
		Assert.Contains("SoundToggle: off", screens[0]);
		Assert.Contains("[Sound] BGM muted", screens[0]);
		Assert.Contains("[Sound] Touch muted", screens[1]);
	}

	[Fact]
	public void CollectionListsAreParsedAndCollected() {
		Program.Launch();
		CollectingManager collecting = CollectingManager.Instance;
		Assert.Equal("どうぶつ", collecting.collectDic[CountryType.Japanese][0].name);
		Assert.Equal("Animals", collecting.FindCategory("CAT"));
		// Category lookup matches case: "CAT" finds Animals while "cat" gives an empty string.
		Assert.Equal("", collecting.FindCategory("cat"));
		Assert.True(collecting.IsCollectingWord("DOG"));
		Assert.Equal(new[] { "APPLE", "PEAR" }, collecting.GetAllWordByIdx(1));
		// Collecting CAT gives a done index of 99 and collecting DOG gives 0.
		Prefs.SetCollecting("CAT");
		Assert.True(Prefs.IsAlreadyWord("CAT"));
		Assert.Equal(99, Prefs.GetCollectingDoneIdx("CAT"));
		Prefs.SetCollecting("DOG");
		Assert.Equal(0, Prefs.GetCollectingDoneIdx("DOG"));
	}

	[Fact]
	public void ProgressIsSavedPerLanguageAndDeleted() {
		Program.Launch();
		Prefs.SetCoin(350);
		Prefs.SetLastStageLevel(1, 2);
		Prefs.SetHint(3, 1, 2);
		Prefs.SetAllClear(true);
		// The second Launch reloads from disk, so the values below come from the saved file.
		Program.Launch();
		Assert.Equal(350, Prefs.GetCoin());
		Assert.Equal(new StageLevel(1, 2), Prefs.GetLastStageLevel());
		Assert.Equal(new[] { 0, 2, 0 }, Prefs.GetHint());
		Assert.True(Prefs.GetAllClear());
		// Values are kept per language: the Korean entry keeps the default 200 coins while the
		// English one has 350.
		Assert.Equal(200, Prefs.GetUserInfoDic()[CountryType.Korean].coin);
		Prefs.DeleteAllData();
		Assert.False(File.Exists(Path.Combine(dir, "userInfo.bin")));
		Assert.Equal(200, Prefs.GetCoin());
	}

	[Fact]
	public void MissingUserInfoWritesTheDefaultsAndAnUnreadableOneGivesTheErrorValues() {
		Program.Launch();
		string file = Path.Combine(dir, "userInfo.bin");
		Assert.True(File.Exists(file));
		Assert.Equal(200, Prefs.GetCoin());
		// A file that cannot be read makes Launch load 3000 coins and stage 10 level 0, while the
		// other languages get the 200-coin defaults.
		File.WriteAllText(file, "not a save");
		Program.Launch();
		Assert.Equal(3000, Prefs.GetCoin());
		Assert.Equal(new StageLevel(10, 0), Prefs.GetLastStageLevel());
		Assert.Equal(200, Prefs.GetUserInfoDic()[CountryType.SimpleChniese].coin);
	}

	[Fact]
	public void SetHintMakesTheArrayOnceThenAddsAndSetAllClearLevelClamps() {
		Program.Launch();
		// The first call makes an array of length 3 with 1 at index 0; the second call keeps that
		// length and adds 2, giving {3, 0, 0}.
		Prefs.SetHint(3, 0, 1);
		Prefs.SetHint(5, 0, 2);
		Assert.Equal(new[] { 3, 0, 0 }, Prefs.GetHint());
		// Stage 12 is clamped to 2 and level 3 is kept; -3 clamps to stage 0 level 0.
		Prefs.SetAllClearLevel(12, 3);
		Assert.Equal(new StageLevel(2, 3), Prefs.GetUserInfoDic()[CountryType.Korean].lastSL);
		Prefs.SetAllClearLevel(-3);
		Assert.Equal(new StageLevel(0, 0), Prefs.GetLastStageLevel());
		Prefs.SetAllClearLevel();
		Assert.Equal(new StageLevel(2, 0), Prefs.GetLastStageLevel());
	}

	[Fact]
	public void SettingsAreSavedAndTheSavedCountryWins() {
		Program.Launch();
		Assert.False(Prefs.GetIsRemovedAd());
		Assert.False(Prefs.GetIsEnteredStage(0));
		DateTime time = new DateTime(2026, 1, 2, 3, 4, 5);
		Prefs.SetTutorialStep(TutorialStep.Done);
		Prefs.SetSoundSetting(false);
		// The saved Japanese country wins over the English system language on the next launch.
		Prefs.SetCountryType(CountryType.Japanese);
		Prefs.SetCanKoreanSpecialTuto(true);
		Prefs.SetCanChineseSpecialTuto(true);
		Prefs.SetIsEnteredStage(1);
		Prefs.AddVisitedSelectLevel(5);
		Prefs.SetCoinAdDateTime(time);
		Prefs.SetIntersitialDateTime(time.AddDays(1));
		Prefs.SetIsRemovedAd(true);
		Program.Launch();
		Assert.Equal(TutorialStep.Done, Prefs.GetTutorialStep());
		Assert.False(Prefs.GetSoundSetting());
		Assert.Equal(CountryType.Japanese, CountryManager.Instance.currCountryType);
		Assert.False(Prefs.GetCanKoreanSpecialTuto());
		Assert.False(Prefs.GetCanChineseSpecialTuto());
		Assert.True(Prefs.GetIsEnteredStage(1));
		Assert.False(Prefs.GetIsEnteredStage(2));
		Assert.Equal(1, Prefs.GetVisitedSelectLevel());
		Assert.Equal(time, Prefs.GetCoinAdDateTime());
		Assert.Equal(time.AddDays(1), Prefs.GetIntersitialDateTime());
		Assert.True(Prefs.GetIsRemovedAd());
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.IPhonePlayer)]
	public void AdVideoInfoIsSavedAndReadBack(RuntimePlatform platform) {
		// The Theory runs once on Android and once on iPhone.
		Application.platform = platform;
		Program.Launch();
		Assert.Equal(0, Prefs.GetAdVideoInfo().todayAdCount);
		Prefs.SetAdVideoInfo(new AdVideoInfo { todayAdCount = 3, resetTime = DateTime.Now });
		Assert.Equal(3, Prefs.GetAdVideoInfo().todayAdCount);
		Program.Launch();
		Assert.Equal(3, Prefs.GetAdVideoInfo().todayAdCount);
	}

	[Fact]
	public void IPhoneMigratesToES2FilesThenLoadsThem() {
		Program.Launch();
		Prefs.SetCoin(420);
		Prefs.SetCollecting("CAT");
		Application.platform = RuntimePlatform.IPhonePlayer;
		// The first iPhone launch writes the save into the three ES2 text files and keeps the 420
		// coins.
		Program.Launch();
		Assert.All(new[] { "userInfo.txt", "collection.txt", "adInfoName.txt" }, f => Assert.True(File.Exists(Path.Combine(dir, f))));
		Assert.Equal(420, Prefs.GetCoin());
		Prefs.SetCoin(421);
		// With the Android file deleted, the coins and the collected word still load from the ES2
		// files, and still load after adInfoName.txt is deleted.
		File.Delete(Path.Combine(dir, "userInfo.bin"));
		Program.Launch();
		Assert.Equal(421, Prefs.GetCoin());
		Assert.True(Prefs.IsAlreadyWord("CAT"));
		File.Delete(Path.Combine(dir, "adInfoName.txt"));
		Program.Launch();
		Assert.Equal(421, Prefs.GetCoin());
		Assert.True(Prefs.IsAlreadyWord("CAT"));
	}

	[Fact]
	public void IPhoneLoadFillsAMissingLanguage() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Program.Launch();
		File.Delete(Path.Combine(dir, "userInfo.txt"));
		var info = new UserInfo();
		info.InitUserInfo(777, new StageLevel(1, 0), new int[0], false);
		// Each language is an ES2 tag in userInfo.txt; only the English tag is written here, and
		// the Japanese one is filled with defaults and saved on the next launch.
		ES2.Save(info, "userInfo.txt?tag=English");
		Program.Launch();
		Assert.Equal(777, Prefs.GetCoin());
		Assert.Equal(200, Prefs.GetUserInfoDic()[CountryType.Japanese].coin);
		Assert.True(ES2.Exists("userInfo.txt?tag=Japanese"));
	}

	[Fact]
	public void IPhoneRepairsSharedUserInfo() {
		Program.Launch();
		var dic = Prefs.GetUserInfoDic();
		// English and Korean share one object, so SetCoin(500) while English is current changes
		// both.
		dic[CountryType.English] = dic[CountryType.Korean];
		dic[CountryType.SimpleChniese].coin = 999;
		Prefs.SetCoin(500);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Program.Launch();
		dic = Prefs.GetUserInfoDic();
		// After the iPhone launch they are separate objects, English keeps 500, and the Chinese
		// coins set straight on the dictionary read back as 200.
		Assert.NotSame(dic[CountryType.Korean], dic[CountryType.English]);
		Assert.Equal(500, dic[CountryType.English].coin);
		Assert.Equal(200, dic[CountryType.SimpleChniese].coin);
	}

	[Fact]
	public void LosingFocusOrQuittingSchedulesRemindersAndFocusCancelsThem() {
		// Losing focus schedules a reminder, and getting focus back cancels the one pending
		// reminder.
		string[] screens = Run("focus off\nfocus on");
		Assert.Contains("[Notification] reminder at", screens[1]);
		Assert.Contains("[Notification] cancel 1 pending", screens[2]);
		Assert.Single(NotificationManager.pending);
	}
}
