/*
 * Stores per-user map best scores and death counts in one dictionary, saved as DES-encrypted XML
 * at persistentDataPath/offlscore.xml; it behaves as AaruStatisticsOffline apart from that
 * location. Keys are GameInfo.Instance.UserName plus the map name, with "D" added for death
 * counts. On construction, a file over 5 bytes is loaded, a missing one is created empty, and
 * anything else leaves the dictionary empty. Death counts are saved immediately, while high scores
 * wait for an explicit SaveScores.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public class AaruStatisticsOfflineAndroid
{
    bool shouldSave = false;
    bool shouldLoad = false;
    string fileLocation;
    string data;
    string cipher;
    public Dictionary<string, int> highScoreData;
    public AaruStatisticsOfflineAndroid()
    {
        cipher = "3897019jklsdf";
        fileLocation = Application.persistentDataPath + "/offlscore.xml";
        highScoreData = new Dictionary<string, int>();

        // Files of 5 bytes or less, including the freshly created empty one, are skipped. A failed
        // decrypt or parse is not caught and propagates out of the constructor.
        if (File.Exists(fileLocation))
        {
            if (new FileInfo(fileLocation).Length > 5)
            {
                highScoreData = LoadScores();
            }
        }
        else
        {
            File.Create(fileLocation).Close();
        }
    }

    public int GetHighScoreForMap(string name)
    {
        // On a miss, TryGetValue sets this to 0, so the check below maps both a missing key and a
        // stored 0 to int.MaxValue.
        int result = int.MaxValue;       
        highScoreData.TryGetValue(GameInfo.Instance.UserName + name, out result);
        if (result == 0)
        {
            result = int.MaxValue;
        }
        return result;
    }

    /// <summary>
    /// Overwrites without comparing to the stored score and leaves the file unchanged.
    /// </summary>
    public void AddHighScore(int score, string mapName)
    {
        if (highScoreData.ContainsKey(GameInfo.Instance.UserName + mapName))
        {
            highScoreData[GameInfo.Instance.UserName + mapName] = score;
        }
        else
        {
            highScoreData.Add(GameInfo.Instance.UserName + mapName, score);
        }
    }

    public void AddDeathCount(int deathCount, string mapName)
    {
        // Appending "D" gives death counts their own key, separate from the map's best score.
        mapName += "D";
        if (highScoreData.ContainsKey(GameInfo.Instance.UserName + mapName))
        {

            // Accumulates; a stored 4 plus 1 becomes 5.
            highScoreData[GameInfo.Instance.UserName + mapName] += deathCount;
        }
        else
        {
            highScoreData.Add(GameInfo.Instance.UserName + mapName, deathCount);
        }
        SaveScores();
    }
    public int GetDeathCountForMap(string name)
    {
        name += "D";
        // A missing key leaves 0, so an unplayed map reports no deaths.
        int result = 0;
        highScoreData.TryGetValue(GameInfo.Instance.UserName + name, out result);
        return result;
    }
    Dictionary<string, int> LoadScores()
    {
        List<KeyValuePair<string, int>> highscoreL = DecryptAndDeserialize(fileLocation, cipher);
        return ListToDictionary(highscoreL);
    }

    public void SaveScores()
    {
        List<KeyValuePair<string, int>> highscoreL = DictionaryToList(highScoreData);
        // XmlSerializer skips the read-only Key and Value of KeyValuePair, so the pairs are copied
        // into DictionaryEntry objects before writing.
        EncryptAndSerialize(fileLocation, cipher, highscoreL.ConvertAll(kvp => new System.Collections.DictionaryEntry(kvp.Key, kvp.Value)));
    }

    List<KeyValuePair<string, int>> DictionaryToList(Dictionary<string, int> dictionaryPar)
    {
        List<KeyValuePair<string, int>> tempList = new List<KeyValuePair<string, int>>();
        foreach (KeyValuePair<string, int> kvp in dictionaryPar)
            {
                tempList.Add(kvp);
            }
        return tempList;
    }

    Dictionary<string, int> ListToDictionary(List<KeyValuePair<string, int>> listPar)
    {
        Dictionary<string, int> tempDict = new Dictionary<string, int>();
        foreach (KeyValuePair<string, int> kvp in listPar)
        {
            // A repeated key makes Add throw, failing the whole load.
            tempDict.Add(kvp.Key, kvp.Value);
        }
        return tempDict;
    }


    public static void EncryptAndSerialize<T>(string filename, string encryptionKey, T obj)
    {
        DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
        // The fixed literal serves as the DES key, and encryptionKey's ASCII bytes as the IV.
        ICryptoTransform encryptor = cryptic.CreateEncryptor(Encoding.ASCII.GetBytes("64bitPas"), Encoding.ASCII.GetBytes(encryptionKey));

        // FileMode.Create truncates any old file; disposing the CryptoStream first flushes the
        // last padded block into the FileStream.
        using (FileStream fs = File.Open(filename, FileMode.Create))
        using (CryptoStream cs = new CryptoStream(fs, encryptor, CryptoStreamMode.Write))
        {
            XmlSerializer xmlserializer = new XmlSerializer(typeof(T));
            xmlserializer.Serialize(cs, obj);
        }
    }
    public static List<KeyValuePair<string, int>> DecryptAndDeserialize(string filename, string encryptionKey)
    {
        DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
        ICryptoTransform decryptor = cryptic.CreateDecryptor(Encoding.ASCII.GetBytes("64bitPas"), Encoding.ASCII.GetBytes(encryptionKey));

        using (FileStream fs = File.Open(filename, FileMode.Open))
        using (CryptoStream cs = new CryptoStream(fs, decryptor, CryptoStreamMode.Read))
        {
            XmlSerializer xmlserializer = new XmlSerializer(typeof(List<System.Collections.DictionaryEntry>));
            // Keys must deserialize as strings and values as ints, or the casts throw.
            return ((List<System.Collections.DictionaryEntry>)xmlserializer.Deserialize(cs)).ConvertAll(e => new KeyValuePair<string, int>((string)e.Key, (int)e.Value));
        }
    }
    public void OfflineUsernameCheck()
    {

    }
}
