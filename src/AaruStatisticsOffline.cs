/*
 * Keeps per-user best scores and death counts for maps in one dictionary and persists it as
 * DES-encrypted XML at streamingAssetsPath/offlscore.xml. Keys are GameInfo.Instance.UserName plus
 * the map name, with "D" appended for death counts. The constructor loads the file when it is
 * larger than 5 bytes and otherwise starts empty, creating the file if it is absent. AddDeathCount
 * saves at once, while AddHighScore changes only memory until SaveScores writes the whole
 * dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public class AaruStatisticsOffline
{
    bool shouldSave = false;
    bool shouldLoad = false;
    string fileLocation;
    string data;
    string cipher;
    public Dictionary<string, int> highScoreData;
    public AaruStatisticsOffline()
    {
        cipher = "3897019jklsdf";
        fileLocation = Application.streamingAssetsPath + "/offlscore.xml";
        highScoreData = new Dictionary<string, int>();

        // A file of 5 bytes or less, such as the empty one created below, is not read. Decryption
        // or XML errors are not caught here and escape the constructor.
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
        // TryGetValue overwrites this with 0 when the key is missing, so the check below is what
        // turns a missing entry, or a stored 0, into int.MaxValue.
        int result = int.MaxValue;
        highScoreData.TryGetValue(GameInfo.Instance.UserName + name, out result);
        if (result == 0)
        {
            result = int.MaxValue;
        }
        return result;
    }

    /// <summary>
    /// Stores the value as given, with no comparison against the old one, and does not save to
    /// disk.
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
        // The "D" suffix keeps death counts apart from best scores under the same map name.
        mapName += "D";
        if (highScoreData.ContainsKey(GameInfo.Instance.UserName + mapName))
        {

            // Adds to the running total; 3 stored plus 2 gives 5.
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
        // TryGetValue leaves 0 for a missing key, so a map never played reads as 0 deaths.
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
        // KeyValuePair's Key and Value are read-only and XmlSerializer does not write them, so
        // each pair is wrapped in a DictionaryEntry first.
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
        Dictionary<string, int> tempDict = new Dictionary<string, int> ();
        foreach ( KeyValuePair<string, int> kvp in listPar)
            {
                // Add throws on a duplicate key, so a file holding the same key twice fails to
                // load.
                tempDict.Add(kvp.Key, kvp.Value);
            }
        return tempDict;
    }


    public static void EncryptAndSerialize<T>(string filename, string encryptionKey, T obj)
    {
        DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
        // The fixed literal is passed as the DES key and the ASCII bytes of encryptionKey as the
        // IV.
        ICryptoTransform encryptor = cryptic.CreateEncryptor(Encoding.ASCII.GetBytes("64bitPas"), Encoding.ASCII.GetBytes(encryptionKey));

        // FileMode.Create replaces the previous contents; the CryptoStream is disposed before the
        // FileStream, writing the final padded block.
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
            // Each entry's Key must be a string and its Value an int, or the casts throw.
            return ((List<System.Collections.DictionaryEntry>)xmlserializer.Deserialize(cs)).ConvertAll(e => new KeyValuePair<string, int>((string)e.Key, (int)e.Value));
        }
    }
    public void OfflineUsernameCheck()
    {

    }
}
