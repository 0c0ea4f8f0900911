/*
 * Loads a word list for each of five languages from text assets into named categories, and answers
 * lookups against whichever language list was picked last. Awake keeps one surviving instance
 * across scenes and parses each asset through InitCollectingSource into collectDic.
 * ChangeCurrCountryCollectList must run before FindCategory, IsCollectingWord or GetAllWordByIdx,
 * since all three read currCollectList.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CollectingManager : Singleton<CollectingManager>
{
    [SerializeField] private TextAsset collectTextAsset;
    [SerializeField] private TextAsset collectKor;
    [SerializeField] private TextAsset collectEng;
    [SerializeField] private TextAsset collectJpa;
    [SerializeField] private TextAsset collectSCN;
    [SerializeField] private TextAsset collectTCN;
    public Dictionary<CountryType, List<Category>> collectDic;
    public List<Category> currCollectList;


    void Awake()
    {
        // A second instance, such as one loaded with a new scene, destroys its own object and
        // skips parsing, so the dictionary is built only once.
        if (CollectingManager.Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        collectDic = new Dictionary<CountryType, List<Category>>();
        collectDic.Add(CountryType.Korean, InitCollectingSource(collectKor));
        collectDic.Add(CountryType.English, InitCollectingSource(collectEng));
        collectDic.Add(CountryType.Japanese, InitCollectingSource(collectJpa));
        collectDic.Add(CountryType.SimpleChniese, InitCollectingSource(collectSCN));
        collectDic.Add(CountryType.TraditionalChniese, InitCollectingSource(collectTCN));
    }
    
    /// <summary>
    /// Points at the stored list rather than copying it; a CountryType that Awake did not add, such
    /// as None, makes the indexer throw.
    /// </summary>
    public void ChangeCurrCountryCollectList(CountryType ct) { currCollectList = collectDic[ct]; }

    /// <summary>
    /// Reads the asset line by line: a line starting with '*' opens a new category, and every other
    /// line is an element of the open one. The text must begin with a '*' line and contain no empty
    /// lines, since line[0] and newData.elementList would otherwise throw.
    /// </summary>
    private List<Category> InitCollectingSource(TextAsset curCollectTextAsset)
    {
        StringReader textReader = new StringReader(curCollectTextAsset.text);
        List<Category> newDatas = new List<Category>();
        Category newData = null;
        while (true)
        {
            string line = textReader.ReadLine();
            if (line == null)
            {
                //add the last word
                if (newData != null)
                    newDatas.Add(newData);
                break;
            }

            bool nameFlg = line[0] == '*';

            if (nameFlg)
            {
                // add last words
                if (newData != null)
                {
                    newDatas.Add(newData);
                    newData = null;
                }
                // new stage
                newData = new Category();
                // Drops the leading '*': "*Fruit" (length 6) becomes Substring(1, 5), which is
                // "Fruit".
                newData.name = line.Substring(1, line.Length - 1);
                newData.elementList = new List<string>();
            }
            else
            {
                // Elements are stored upper-cased, so a line "apple" is kept as "APPLE" and
                // lookups must pass upper-case words to match.
                newData.elementList.Add(line.ToUpper());
            }
        }
        return newDatas;
    }

    /// <summary>
    /// Returns the name of the first category, in file order, that holds an exact, case-sensitive
    /// match, or an empty string when none does.
    /// </summary>
    public string FindCategory(string word)
    {
        for (int i = 0; i < currCollectList.Count; ++i)
        {
            for (int j = 0; j < currCollectList[i].elementList.Count; ++j)
            {
                if (currCollectList[i].elementList[j] == word)
                {
                    return currCollectList[i].name;
                }
            }
        }
        return string.Empty;
    }

    public bool IsCollectingWord(string word)
    {
        for (int i = 0; i < currCollectList.Count; ++i)
        {
            for (int j = 0; j < currCollectList[i].elementList.Count; ++j)
            {
                if (word == currCollectList[i].elementList[j])
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// idx follows category order in the text asset; ToArray returns a new array, so changing it
    /// leaves the list intact.
    /// </summary>
    public string[] GetAllWordByIdx(int idx)
    {
        return currCollectList[idx].elementList.ToArray();
    }
}
