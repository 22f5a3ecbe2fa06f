/*
 * Loads the saved DM notes into the text box on Awake. SaveNotesContent writes the box's current
 * text back through GameSave.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class DMPersonalNotes : MonoBehaviour
{

    [SerializeField] private TMP_InputField noteBox;
    [SerializeField] private GameSave gameSave;

    private void Awake()
    {
        noteBox.text = gameSave.LoadDMNotes();
    }
    public void SaveNotesContent()
    {
        gameSave.SaveDMNotes(noteBox.text);
    }
}
