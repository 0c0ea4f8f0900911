/*
 * Defines the serializable records that NewPlayerPrefsManager caches and saves per country:
 * UserInfo carries coins, the last stage position, hints and the clear flag, StageLevel holds a
 * stage and level index pair, and AdVideoInfo holds the daily ad state.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public struct StageLevel
{
    public int stageIdx;
    public int levelIdx;
    public StageLevel(int stIdx, int lvIdx) 
    {
        this.stageIdx = stIdx;
        this.levelIdx = lvIdx;
    }

    #region operator overloading

    /// <summary>
    /// Two values are equal only when both indexes match: (1, 2) and (1, 3) differ at levelIdx, so
    /// the result is false.
    /// </summary>
    public static bool operator ==(StageLevel sl1, StageLevel sl2)
    {
        if (sl1.stageIdx != sl2.stageIdx)
        {
            return false;
        }

        if (sl1.levelIdx != sl2.levelIdx)
        {
            return false;
        }

        return true;
    }
    public static bool operator !=(StageLevel sl1, StageLevel sl2)
    {
        return !(sl1 == sl2);
    }
    #endregion
}

[System.Serializable]
public class UserInfo
{
    public int coin;
    public StageLevel lastSL;

    public int[] hintInfo;

    public bool isAllClear;

    public UserInfo() { }
    public void InitUserInfo(int coin, StageLevel lastSL, int[] hintInfo, bool isAllClear)
    {
        this.coin = coin;
        this.lastSL = lastSL;
        // The array is stored by reference, so later changes the caller makes to it show up in
        // this UserInfo.
        this.hintInfo = hintInfo;
        this.isAllClear = isAllClear;
    }
}

[System.Serializable]
public class AdVideoInfo
{
    public bool isFirstShowAd;
    public int todayAdCount;
    public DateTime resetTime;


    public AdVideoInfo() { }

    /// <summary>
    /// Joins the three fields into one text line; resetTime appears in DateTime's default string
    /// form.
    /// </summary>
    public override string ToString()
    {
        return "isFIrst: " + isFirstShowAd.ToString() + ", adCNT " + todayAdCount + ", resetTime: " + resetTime;
    }
}
