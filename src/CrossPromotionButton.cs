/*
 * Shows a random promotion icon for another game and opens that game's store page when clicked. If
 * no promoted app is available, the object destroys itself. Awake caches the Image before ShowAd
 * runs, because ShowAd writes its sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

[RequireComponent(typeof(Image), typeof(Button))]
public class CrossPromotionButton : MonoBehaviour {
    public Games actualGame;

    private Image buttonImage;
    private int whichGame;
    // Use this for initialization
    void Awake () {
        buttonImage = transform.GetComponent<Image>();
        ShowAd();
    }

    public void ShowAd()
    {

        if (!AppsData.IsAnyAppAvailable(actualGame))
        {
            Destroy(gameObject);
            return;
        }
        
        // Keeps drawing until an icon sprite loads and the drawn game is not actualGame.
        do
        {
            whichGame = UnityEngine.Random.Range(0, AppsData.gamesInfo.Length);
            
            buttonImage.sprite = Resources.Load<Sprite>(GetIconPromotionPath());
            Debug.Log(AppsData.gamesInfo[whichGame].name);
        } while (buttonImage.sprite == null || whichGame == (int)actualGame);

        

        transform.GetComponent<Button>().onClick.AddListener(OnAdButtonPressed);

    }

    string GetIconPromotionPath()
    {
        // For a game named Foo this gives Icons\FooIcon; an unavailable game gives Icons\Icon.
        return @"Icons\" + (AppsData.IsAppAvailable(whichGame)?AppsData.gamesInfo[whichGame].name:String.Empty) + "Icon";
    }

    public void OnAdButtonPressed()
    {
        AppsData.goToShop(whichGame);
    }
}
