/*
 * Runs four coroutines that post forms to server scripts, and each one yields until its request
 * completes. Register and Login pass the raw response text, or "error;" followed by the error
 * message, to TitleScreen callbacks. ServerSave posts a snapshot of WebPlayerData.intData together
 * with a truncated position, and logs the player out only after the save succeeds. UploadPhoto
 * sends a photo's metadata along with its PNG bytes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class Web : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// The position is sent in the invariant float format, the one Fill parses when data is loaded
    /// back.
    /// </summary>
    public IEnumerator Register(string username, string password, Vector3 playerLoc)
    {
        WWWForm form = new WWWForm();
        form.AddField("register_user", username);
        form.AddField("register_pass", password);
        form.AddField("posX", playerLoc.x.ToString(CultureInfo.InvariantCulture));
        form.AddField("posY", playerLoc.y.ToString(CultureInfo.InvariantCulture));
        form.AddField("posZ", playerLoc.z.ToString(CultureInfo.InvariantCulture));

        Debug.Log(playerLoc.x.ToString());

        // The using block disposes the request after either branch has handled the response.
        using (UnityWebRequest www = UnityWebRequest.Post("https://photo-game.example/UnityRegister.php", form))
        {
            yield return www.SendWebRequest();

            // A network or HTTP error reaches the title screen as an error answer.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                TitleScreen.Instance.RegisterCB("error;" + www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);

                string resultString = www.downloadHandler.text;
                
                // The body goes on unparsed; Login sends its result to the title screen in the
                // same way.
                TitleScreen.Instance.RegisterCB(resultString);
            }
        }
    }


    /// <summary>
    /// Every key read here exists in the initializer of intData, so the lookups succeed even before
    /// Fill has run, and the form then holds zeros.
    /// </summary>
    public IEnumerator ServerSave()
    {
        WWWForm form = new WWWForm();
        
        form.AddField("user_id", WebPlayerData.intData["userId"]);

        // Casting to int truncates toward zero: 12.7 is sent as "12" and -3.9 as "-3". Register,
        // by contrast, sends the full float.
        form.AddField("posX", ((int) WebPlayerData.playerLoc.x).ToString());
        form.AddField("posY", ((int) WebPlayerData.playerLoc.y).ToString());
        form.AddField("posZ", ((int) WebPlayerData.playerLoc.z).ToString());

        form.AddField("totMoneyEarned", WebPlayerData.intData["totMoneyEarned"]);
        form.AddField("totPhotosTaken", WebPlayerData.intData["totPhotosTaken"]);
        form.AddField("totPhotosSold", WebPlayerData.intData["totPhotosSold"]);
        form.AddField("totPhotosDeleted", WebPlayerData.intData["totPhotosDeleted"]);
        form.AddField("highestScorePhoto", WebPlayerData.intData["highestScorePhoto"]);
        form.AddField("maxAnimalsInPhoto", WebPlayerData.intData["maxAnimalsInPhoto"]);
        form.AddField("timesLaptopOpened", WebPlayerData.intData["timesLaptopOpened"]);
        form.AddField("timesInventoryOpened", WebPlayerData.intData["timesInventoryOpened"]);
        form.AddField("money", WebPlayerData.intData["money"]);
        form.AddField("inventoryUpgrade", WebPlayerData.intData["inventoryUpgrade"]);
        form.AddField("zoomUpgrade", WebPlayerData.intData["zoomUpgrade"]);
        form.AddField("flashUpgrade", WebPlayerData.intData["flashUpgrade"]);
        form.AddField("shutterUpgrade", WebPlayerData.intData["shutterUpgrade"]);
        form.AddField("speedUpgrade", WebPlayerData.intData["speedUpgrade"]);
        form.AddField("clockUpgrade", WebPlayerData.intData["clockUpgrade"]);
        form.AddField("mythicalUnlock", WebPlayerData.intData["mythicalUnlock"]);
        form.AddField("beachUnlock", WebPlayerData.intData["beachUnlock"]);
        form.AddField("JungleUnlock", WebPlayerData.intData["JungleUnlock"]);
        form.AddField("MountainUnlock", WebPlayerData.intData["MountainUnlock"]);
        form.AddField("JungleTPEnabled", WebPlayerData.intData["JungleTPEnabled"]);
        form.AddField("BeachTPEnabled", WebPlayerData.intData["BeachTPEnabled"]);
        form.AddField("MythicalTPEnabled", WebPlayerData.intData["MythicalTPEnabled"]);
        form.AddField("MountainTPEnabled", WebPlayerData.intData["MountainTPEnabled"]);
        
        // Sends the twelve per-species counts, animalCount0 through animalCount11.
        for (var i = 0; i < 12; i++) {
            form.AddField("animalCount" + i, WebPlayerData.intData["animalCount" + i]);
        }

        Debug.Log("(WEBSCRIPT) X pos: " + WebPlayerData.playerLoc.x);

        using (UnityWebRequest www = UnityWebRequest.Post("https://photo-game.example/UnitySave.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);

                Debug.Log("Upload complete!");
                // Logout happens only on success; after an error, the failure is only logged.
                PauseMenu.Instance.Logout();
            }
        }
    }


    public IEnumerator Login(string username, string password)
    {
        WWWForm form = new WWWForm();
        form.AddField("login_user", username);
        form.AddField("login_pass", password);

        using (UnityWebRequest www = UnityWebRequest.Post("https://photo-game.example/UnityLogin.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                TitleScreen.Instance.LoginCB("error;" + www.error);
            }
            else
            {
                string resultString = www.downloadHandler.text;
                TitleScreen.Instance.LoginCB(resultString);
            }
        }
    }


    /// <summary>
    /// WWWForm.AddField accepts an int, so the flash flag is sent as 1 or 0. The position is
    /// truncated in the same way as in ServerSave.
    /// </summary>
    public IEnumerator UploadPhoto(PhotoObject photo)
    {
        Debug.Log("Web Upload photo Web");
        int flashTrue = 0;
        if (photo.flash) {
            flashTrue = 1;
        }
        
        WWWForm form = new WWWForm();
        
        form.AddField("user_id", WebPlayerData.intData["userId"]);
        form.AddField("score", photo.score);
        form.AddField("flash", flashTrue);
        form.AddField("filename", photo.fileName);
        
        form.AddField("posX", ((int) photo.loc.x).ToString());
        form.AddField("posY", ((int) photo.loc.y).ToString());
        form.AddField("posZ", ((int) photo.loc.z).ToString());

        // The same fileName is sent both as a text field and as the uploaded file's name, with the
        // image/png content type.
        form.AddBinaryData("photoUpload", photo.photoBytes, photo.fileName, "image/png");
        
        Debug.Log("PHoto Score:" + photo.score.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post("https://photo-game.example/UnityPhotoUpload.php", form))
        {
            yield return www.SendWebRequest();

            // A failed upload is only logged, with no callback and no retry.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
            }
        }
    }
}
