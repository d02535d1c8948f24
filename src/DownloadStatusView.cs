using Studio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start-up download panel: a status line, a progress bar with its percent, and an error line.
/// </summary>
public class DownloadStatusView : MonoBehaviour
{
    public Text StatusText;
    public Image ProgressBar;
    public Text PercentText;
    public Text ErrorText;

    public void SetDownloadStatus(string status)
    {
        StatusText.text = status;
        DebugX.Log("Download status: " + status);
    }

    /// <summary>
    /// progress runs from 0 to 1; 0.25 fills a quarter of the bar and shows "25%".
    /// </summary>
    public void SetDownloadProgress(float progress)
    {
        ProgressBar.fillAmount = progress;
        PercentText.text = Mathf.RoundToInt(progress * 100) + "%";
        DebugX.Log("Download progress: " + PercentText.text);
    }

    /// <summary>
    /// Adds the error as a new line; isReplace replaces the whole text instead, so an empty error
    /// clears it.
    /// </summary>
    public void SetErrorStatus(string error, bool isReplace = false)
    {
        ErrorText.text = isReplace || string.IsNullOrEmpty(ErrorText.text) ? error : ErrorText.text + "\n" + error;
        DebugX.Log("Download error: " + ErrorText.text);
    }
}
