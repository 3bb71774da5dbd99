/*
 * Writes numeric settings into five text labels, one public setter for each label.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UIElements;
using UnityEngine.SceneManagement;

public class ShowSettingValues : MonoBehaviour
{
    public TextMeshProUGUI mouseSensValue;
    public TextMeshProUGUI zoomSensValue;

    public TextMeshProUGUI masterValue;
    public TextMeshProUGUI musicValue;
    public TextMeshProUGUI soundValue;

    public void setMouseSensValue(float sens)
    {
        // Sensitivity uses the default float format, so 1.5 shows as 1.5 and 2 shows as 2.
        mouseSensValue.text = sens.ToString();
    }

    public void setZoomSensValue(float sens)
    {
        zoomSensValue.text = sens.ToString();
    }

    public void setMasterValue(float value)
    {
        // Volumes show two decimals with group separators in the current culture, so 0.5 reads as
        // 0.50.
        masterValue.text = string.Format("{0:N2}", value);
    }
    public void setMusicValue(float value)
    {
        musicValue.text = string.Format("{0:N2}", value);
    }
    public void setSoundValue(float value)
    {
        soundValue.text = string.Format("{0:N2}", value);
    }
}
