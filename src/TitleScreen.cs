/*
 * Runs the title menu: the login, register, offline-play and quit buttons call the public methods.
 * Login and Register start coroutines on the Web component, and LoginCB and RegisterCB take a
 * semicolon-separated result whose first field is "error" on failure, with the message in the
 * second field. A successful login fills WebPlayerData from the whole string and loads
 * newGameScene. Offline play clears WebPlayerData.online and loads the same scene asynchronously
 * behind a progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using System;

public class TitleScreen : MonoBehaviour
{
    /// <summary>
    /// Start sets this so other code can reach the title screen statically.
    /// </summary>
    public static TitleScreen Instance;
    public string newGameScene;
    public GameObject LoginPanel;
    public GameObject RegisterPanel;
    public Web Web;
    public Image progressImage;
    public GameObject LoadPanel;
    float _progress;
    bool LoggedIn;
    // Start is called before the first frame update
    void Start()
    {
        Screen.SetResolution(1920, 1080, true);
        Instance = this;
        // This replaces any Web assigned in the Inspector with the component on this same object.
        Web = GetComponent<Web>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)){
            // Escape closes both panels without clearing their input fields.
            LoginPanel.SetActive(false);
            RegisterPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Awake unlocks and shows the cursor so the menu buttons can be clicked, however a previous
    /// scene left it.
    /// </summary>
    private void Awake(){
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    public void NewGame(){

    }
    public void Login(){
        string username = LoginPanel.transform.Find("UsernameInput").GetComponent<TMP_InputField>().text;
        string password = LoginPanel.transform.Find("PasswordInput").GetComponent<TMP_InputField>().text;
        TMP_Text errormessage = LoginPanel.transform.Find("ErrorMessage").GetComponent<TMP_Text>();
        errormessage.color = Color.black;
        errormessage.text = "Please wait...";
        StartCoroutine(Web.Login(username, password));
    }
    public void LoginCB(string resultString){
        // For example, "error;Wrong password" gives chunks[0] "error" and shows "Wrong password"
        // in red.
        string[] chunks = resultString.Split(';');
        TMP_Text errormessage = LoginPanel.transform.Find("ErrorMessage").GetComponent<TMP_Text>();
        if(chunks[0] == "error") {
            errormessage.text = chunks[1];
            errormessage.color = Color.red;
        }
        else{
            errormessage.text = "Please wait...";
            errormessage.color = Color.black;
            // The unsplit string goes to WebPlayerData, whose online flag and intData the gameplay
            // scripts read back.
            WebPlayerData.Fill(resultString);
            SceneManager.LoadScene(newGameScene);
        }
    }
    public void Register(){
        string username = RegisterPanel.transform.Find("UsernameInput").GetComponent<TMP_InputField>().text;
        string password = RegisterPanel.transform.Find("PasswordInput").GetComponent<TMP_InputField>().text;
        // Every new account is registered with this fixed starting position.
        Vector3 startPos = new Vector3(1048f, 97f, 940f);
        TMP_Text errormessage = RegisterPanel.transform.Find("ErrorMessage").GetComponent<TMP_Text>();
        errormessage.color = Color.white;
        errormessage.text = "";
        StartCoroutine(Web.Register(username, password, startPos));
    }
    public void RegisterCB(string resultString){
        string[] chunks = resultString.Split(';');
        TMP_Text errormessage = RegisterPanel.transform.Find("ErrorMessage").GetComponent<TMP_Text>();
        // Both outcomes show chunks[1], red for an error and green for success; the player stays
        // on the register panel.
        if(chunks[0] == "error") {
            errormessage.text = chunks[1];
            errormessage.color = Color.red;
        }
        else{
            errormessage.text = chunks[1];
            errormessage.color = Color.green;
        }
    }

    public void PlayOffline() {
        LoginPanel.SetActive(false);
        RegisterPanel.SetActive(false);
        // This is cleared before the scene loads so gameplay scripts take their Director-based
        // offline paths.
        WebPlayerData.online = false; 
        StartCoroutine(loadAsync());
    }
    IEnumerator loadAsync() {
        // Yielding first defers showing the panel and starting the load to the next frame.
        yield return null;
        LoadPanel.SetActive(true);
        var asyncOperation = SceneManager.LoadSceneAsync(newGameScene);
        while(!asyncOperation.isDone){
            // The image fill follows the operation's progress each frame until the scene is done.
            progressImage.fillAmount = asyncOperation.progress;
            yield return null;
        }
    }
    
    public void QuitGame(){
        Application.Quit();
    }
    public void OpenLogin(){
        LoginPanel.SetActive(true);
    }
    public void RegToLog(){
        LoginPanel.SetActive(true);
        RegisterPanel.SetActive(false);
    }
    public void LogToReg(){
        LoginPanel.SetActive(false);
        RegisterPanel.SetActive(true);
    }
}
