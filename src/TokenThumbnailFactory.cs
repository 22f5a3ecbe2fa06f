/*
 * Builds and filters the token library view. On Start it raises the library-enabled event. The
 * thumbnail-creation event then hands it tokens and a prefab, and each token without an existing
 * thumbnail gets one. A right-click on a thumbnail opens the token creator loaded with that token.
 * The search filter hides thumbnails whose names lack the search text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class TokenThumbnailFactory : MonoBehaviour
{
    [SerializeField] private Transform spawnContainer;
    [SerializeField] private List<GameObject> tokenLibrary = new List<GameObject>();
    [SerializeField] private TMP_InputField searchBar;
    [SerializeField] private GameObject createNewTokenButton;
    [SerializeField] private GameObject tokenCreator;
    

    public void Awake()
    {
        // Subscribed in Awake, before Start raises the library-enabled event, so a creation event
        // raised in reply reaches GenerateTokenLinks.
        GameEventManager.OnTokenThumbnailsCreation += GenerateTokenLinks;
        GameEventManager.OnTokenThumbnailRightClicked += OpenCreator;
    }

    void OpenCreator(Token token)
    {
        // The token is assigned before SetActive, so it is already in place when the creator
        // becomes active.
        tokenCreator.GetComponent<TokenCreator>().token = token;
        tokenCreator.SetActive(true);
    }

    public void Start()
    {
        GameEventManager.OnTokenLibraryEnabled();
    }

    void GenerateTokenLinks(List<Token> tokens, GameObject tokenThumbnailPrefab)
    {
            for (int i = 0; i < tokens.Count; i++)
            {
                // Thumbnails are named from tokenName, so the existing check compares with it too.
                if(!tokenLibrary.Exists(tokenThumbnail => tokenThumbnail.name == tokens[i].tokenName + " Thumbnail"))
                {
                    GameObject tokenInLibrary = Instantiate(tokenThumbnailPrefab, spawnContainer);
                    tokenInLibrary.GetComponent<TokenThumbnail>().SetTokenScriptable(tokens[i]);
                    tokenInLibrary.name = tokens[i].tokenName + " Thumbnail";
                    tokenLibrary.Add(tokenInLibrary);
                    // Keeps the create-new button after every thumbnail.
                    createNewTokenButton.transform.SetAsLastSibling();
                }
            }


    }

    public void FilterTokenThumbnail()
    {
        for(int i = 0; i < tokenLibrary.Count; i++)
        {
            // Contains is case-sensitive, and the names carry the " Thumbnail" suffix, so
            // searching "Thumb" matches every entry. An empty search shows them all.
            if(!tokenLibrary[i].name.Contains(searchBar.text))
            {
                tokenLibrary[i].SetActive(false);
            }
            else{
                tokenLibrary[i].SetActive(true);
            }
        }
    }

    void OnDestroy()
    {
        GameEventManager.OnTokenThumbnailsCreation -= GenerateTokenLinks;
        GameEventManager.OnTokenThumbnailRightClicked -= OpenCreator;
    }
}
