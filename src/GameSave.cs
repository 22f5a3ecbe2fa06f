/*
 * Keeps tokens, character sheets and DM notes as files under Application.persistentDataPath. Start
 * creates the Tokens and Players folders. Tokens are saved one JSON file per name and are all read
 * back together, with each sprite reloaded from Resources through its stored asset path. Character
 * data is keyed by character name, and the notes go to a single text file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class GameSave : MonoBehaviour
{
    string savedTokenJson;
    string savedCharacterDataJson;
    private void Start()
    {
        // CreateDirectory leaves an existing folder and its files as they are, so running this on
        // every start keeps saved data.
        if (!File.Exists(Application.persistentDataPath + "/Tokens"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Tokens");
        }
        if (!File.Exists(Application.persistentDataPath + "/Players"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Players");
        }
    }
    public void SaveNewToken(Token token)
    {
        savedTokenJson = JsonUtility.ToJson(token);
        // The file is named after the object's name, so saving another token with that name
        // replaces this file.
        File.WriteAllText(Application.persistentDataPath + "/Tokens/" + token.name + ".txt", savedTokenJson);
    }

    public void ModifyToken(Token token)
    {
        savedTokenJson = JsonUtility.ToJson(token);
        File.WriteAllText(Application.persistentDataPath + "/Tokens/" + token.name + ".txt", savedTokenJson);
    }

    public List<Token> GetTokenList()
    {

        //read from the persistentDataPath folder
        List<Token> tokenList = new List<Token>();

        DirectoryInfo dataDirectory = new DirectoryInfo(Application.persistentDataPath + "/Tokens/");
        FileInfo[] fileInfo = dataDirectory.GetFiles();

        for (int i = 0; i < fileInfo.Length; i++)
        {

            string tokenFilePath = fileInfo[i].ToString();
            string tokenJson = File.ReadAllText(tokenFilePath);
            Token token = ScriptableObject.CreateInstance<Token>();
            // The JSON overwrites the fields of a fresh instance, then the object name is set from
            // tokenName so a later save writes to the same file.
            JsonUtility.FromJsonOverwrite(tokenJson, token);
            token.name = token.tokenName;

            // Group 2 is the part of the path between Assets/Resources/ and the extension, the
            // form Resources.Load takes; for example, Assets/Resources/Tokens/orc.png gives
            // Tokens/orc.
            var imageFilename = Regex.Match(token.spritePath, "(^Assets\\/Resources\\/)(.*)\\.[^.]+$").Groups[2];
            Sprite textureSprite = Resources.Load<Sprite>(imageFilename.ToString());
            token.SetSprite(textureSprite);

            tokenList.Add(token);
        }

        return tokenList;
    }
    public void SaveCharacterData(CharacterData characterData)
    {
        savedCharacterDataJson = JsonUtility.ToJson(characterData);
        File.WriteAllText(Application.persistentDataPath + "/Players/" + characterData.characterName + ".txt", savedCharacterDataJson);
    }
    public CharacterData LoadCharacterData(string characterName)
    {
        string playerFilePath = Application.persistentDataPath + "/Players/" + characterName + ".txt";
        // ReadAllText throws if no file has this name; nothing here checks for the file first.
        string playerJson = File.ReadAllText(playerFilePath);
        CharacterData characterData = ScriptableObject.CreateInstance<CharacterData>();
        JsonUtility.FromJsonOverwrite(playerJson, characterData);
        return characterData;
    }
    public void SaveDMNotes(string dmNotes)
    {
        string path = Application.persistentDataPath + "/DMNotes.txt";
        if (!File.Exists(path))
        { 
            // The handle from File.Create is disposed before writing, so WriteAllText can open the
            // file.
            File.Create(path).Dispose();
        } 
        File.WriteAllText(path, dmNotes);
    }
    public string LoadDMNotes()
    {
        string path = Application.persistentDataPath + "/DMNotes.txt";
        // A single space is returned when no notes file exists yet.
        string notes = " ";
        if (File.Exists(path))
        {
            notes = File.ReadAllText(path);
        }
        return notes;
    }
}
