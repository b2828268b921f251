/*
 * Opens the URL held in the matching inspector field through Application.OpenURL, with one method
 * per link.
 */
using UnityEngine;

public class LinksHandler : MonoBehaviour
{   
    [Header("/**********  Add Your Links Here  **********/")]
    public string privacyPolicy;
    public string moreGames;
    public string rateUs;
    public string faceBook;
    public string twitter;
    public string youtube;

    public void MoreGamesClicked()
    {
        Application.OpenURL(moreGames);
    }

    public void RateUsClicked()
    {
        Application.OpenURL(rateUs);
        // Setting this to 1 stops UICanvasHandler.Start from showing the rate-us panel after the
        // player returns from gameplay.
        PlayerPrefs.SetInt("ShouldShowRateUs", 1);
    }

    public void PrivacyPolicyLinkClicked()
    {
        Application.OpenURL(privacyPolicy);
    }

    public void FacebookClicked()
    {
        Application.OpenURL(faceBook);
    }

    public void TwitterClicked()
    {
        Application.OpenURL(twitter);
    }

    public void YoutubeClicked()
    {
        Application.OpenURL(youtube);
    }
}
