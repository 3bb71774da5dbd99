/*
 * Toggles a help overlay with H, unless the laptop UI is shown, and cycles its tab pages with Tab.
 * Opening disables the player's look and movement scripts. Closing re-enables them and deactivates
 * every direct child of this object. The current tab index is kept between openings.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpScreen : MonoBehaviour
{
    public List<GameObject> tabs = new List<GameObject>();
    int tab;
    Look look;
    PlayerMovement controls;
    public GameObject infill;
    public bool opened{get; private set;}
    LaptopInteraction laptop;

    void Awake()
    {
        look = gameObject.GetComponentInParent<Look>();
        controls = gameObject.GetComponentInParent<PlayerMovement>();
        laptop = FindObjectOfType<LaptopInteraction>();
        opened = false;
        // CloseHelp runs once here, so the overlay starts hidden with look and movement enabled.
        CloseHelp();
    }

    // Update is called once per frame
    void Update()
    {
        // Toggle Help menu
        if (!laptop.laptopUI.enabled && Input.GetKeyDown(KeyCode.H))
        {
            if (opened == false)
            {
                OpenHelp();
            }
            else
            {
                CloseHelp();
            }
        }


        //Swap to next help tab
        if (opened && Input.GetKeyDown(KeyCode.Tab))
        {

            SwitchTab();
        }
    }
    private void SwitchTab()
    {
        tabs[tab].SetActive(false);
        // Wraps to the first tab after the last one: with three tabs, index 2 goes to 0. The tabs
        // list must not be empty.
        tab = (tab + 1) % tabs.Count;
        tabs[tab].SetActive(true);
    }

    void OpenHelp()
    {
        look.enabled = false;
        controls.enabled = false;
        Cursor.visible = false;
        opened = true;
        infill.SetActive(true);
        tabs[tab].SetActive(true);
    }
    public void CloseHelp()
    {
        infill.SetActive(false);
        look.enabled = true;
        controls.enabled = true;
        //Close all tabs
        foreach (Transform T in transform)
        {
            T.gameObject.SetActive(false);
        }
        opened = false;
    }
}
