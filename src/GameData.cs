/*
 * Player data kept on the device. LocalSave holds the score, name, unlocked-car flags and selected
 * car, shared through a static instance. SaveLoad writes any class as UTF-8 JSON under
 * persistentDataPath and reads a file back into LocalSave.instance. User pairs a display name with
 * a high score.
 */
using UnityEngine;
using Firebase.Database;

[System.Serializable]
public class LocalSave
{
    /// <summary>
    /// Stays null until code assigns it or Load finds the file; Car.Start reads it without a check.
    /// </summary>
    public static LocalSave instance;
    public long highScore;
    public string username;
    public bool firstTimePlaying;
    public bool createdAccount;
    public bool yellowCar;
    public bool greenCar;
    public bool grayCar;
    public bool blueCar;
    public bool blackCar;
    public bool brokenCar;
    /// <summary>
    /// Car.SelectSkin maps 1 to 6 to a sprite, so the default 0 keeps the car's existing sprite.
    /// </summary>
    public int selectedCar;

    public LocalSave()
    {
        highScore = 0;
        username = "username not set";
        firstTimePlaying = true;
        createdAccount = false;
        yellowCar = false;
        greenCar = false;
        grayCar = false;
        blueCar = false;
        blackCar = false;
        brokenCar = false;
        selectedCar = 0;
    }
}

public class SaveLoad
{
    /// <summary>
    /// File.Create replaces any existing file with the same name, so each save fully overwrites the
    /// last one.
    /// </summary>
    public static void Save<T>(T classParam, string fileName) where T : class
    {
        System.IO.FileStream file =
          System.IO.File.Create(Application.persistentDataPath + "/" + fileName);
        Debug.Log(file);
        byte[] data = System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(classParam));
        file.Write(data, 0, data.Length);
        file.Close();
    }

    /// <summary>
    /// When the file doesn't exist, LocalSave.instance is left as it was, so a caller has to supply
    /// a default itself.
    /// </summary>
    public static void Load(string fileName)
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + fileName))
        {
            string json = System.IO.File.ReadAllText(Application.persistentDataPath + "/" + fileName);
            LocalSave.instance = JsonUtility.FromJson<LocalSave>(json);
        }
    }
}
/// <summary>
/// Pairs a display name with its high score, stored as a long like LocalSave.highScore.
/// </summary>
public class User
{
    public string displayName;
    public long highScore;

    public User() { }

    public User(string displayName, long highScore)
    {
        this.displayName = displayName;
        this.highScore = highScore;
    }
}
