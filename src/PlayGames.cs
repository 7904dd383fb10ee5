/*
 * Connects the game to Google Play Games: it signs in, reports achievements, and stores or
 * restores the local save files as one cloud save. On a first run, after a successful sign-in, it
 * fetches the newest cloud save and offers it in SavePanel. Loading that save overwrites both
 * local files and reloads scene 0. Saving uses a slot named "Save", either forced by the button or
 * done through the static SaveGame only when the cloud copy is behind.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayGames : MonoBehaviour
{
    public Button LogIn;
    public GameObject SavePanel;
    public Button LoadLast;
    public Text LoadLastTxt;
    public Button Close;
    public Button SaveBtn;
    public Text SaveBtnTxt;
    /// <summary>
    /// Replaced by the signed-in user's name, and stays "User" until then.
    /// </summary>
    public static string Name = "User";

    private static PlayGames instance;

    // The label as it was before a load began, put back by Error.
    private string loadLastText;

    /// <summary>
    /// Packs a 4-byte length of SaveData.dat, then its bytes, then all of CoinData.dat. The length
    /// prefix is the only separator, so the coin part runs to the end.
    /// </summary>
    private byte[] MergeSaves()
    {
        List<byte> list = new List<byte>();
        byte[] MainStory = File.ReadAllBytes(Application.persistentDataPath + "/SaveData.dat");
        list.AddRange(BitConverter.GetBytes(MainStory.Length));
        list.AddRange(MainStory);
        byte[] Coins = File.ReadAllBytes(Application.persistentDataPath + "/CoinData.dat");
        list.AddRange(Coins);
        return list.ToArray();
    }

    /// <summary>
    /// Reverses MergeSaves: a 124-byte blob with prefix 100 gives SaveData bytes 4 to 103 and 124 -
    /// 100 - 4 = 20 coin bytes. The prefix's byte order follows BitConverter on this machine.
    /// </summary>
    private void ApplySaves(byte[] Data)
    {
        int Count = BitConverter.ToInt32(Data, 0);
        byte[] MainStory = new byte[Count];
        Array.Copy(Data, 4, MainStory, 0, Count);
        File.WriteAllBytes(Application.persistentDataPath + "/SaveData.dat", MainStory);
        byte[] Coins = new byte[Data.Length - Count - 4];
        Array.Copy(Data, 4 + Count, Coins, 0, Data.Length - Count - 4);
        File.WriteAllBytes(Application.persistentDataPath + "/CoinData.dat", Coins);
    }

    private void Start()
    {
        instance = this;
        Close.onClick.AddListener(delegate {
            SavePanel.SetActive(false);
        });
        SaveBtn.onClick.AddListener(delegate {
            SaveToCloud(true);
        });
        // Saved games are enabled here because the fetch, open and commit calls below depend on
        // them.
        PlayGamesClientConfiguration Config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(Config);
        PlayGamesPlatform.Activate();
        LogIn.onClick.AddListener(Login);
        // Signs in once at startup, and the LogIn button retries later.
        Login();
    }

    private void Login() 
    {
        // The callback acts only on success, so a failed sign-in leaves the button enabled for
        // another try.
        Social.localUser.Authenticate(delegate (bool success) {
            if (success)
            {
                LocalizationManager.SetLocalizedText(LogIn.transform.GetChild(0).GetComponent<Text>(), "Logged in Google Play");
                LogIn.interactable = false;
                Name = Social.localUser.userName;
                if (MainStoryController.FirstRun)
                {
                    FetchCloudSaves();
                }
                SaveBtn.interactable = true;
                // Unlocks when any bought item id is other than 8.
                if (StoreItem.BoughtItems.Exists(A => A != 8)) UnlockAch("ACHIEVEMENT_ID");
            }
        });
    }

    public static void UnlockAch(string ID)
    {
        // Progress 100 reports the achievement as complete, and the result is only logged.
        Social.ReportProgress(ID, 100, delegate (bool success)
        {
            Debug.Log(ID + " ach_unlocked " + success);
        });
    }

    public static void AddStat(string ID)
    {
        // Adds one step to an incremental achievement, and the result is only logged.
        PlayGamesPlatform.Instance.IncrementAchievement(ID, 1, delegate (bool success)
        {
            Debug.Log(ID + " ach_incremented " + success);
        });
    }

    private void FetchCloudSaves()
    {
        PlayGamesPlatform.Instance.SavedGame.FetchAllSavedGames(DataSource.ReadCacheOrNetwork, delegate (SavedGameRequestStatus FetchStatus, List<ISavedGameMetadata> meta) {
            if (FetchStatus == SavedGameRequestStatus.Success && meta.Count > 0)
            {
                // Picks the save with the newest timestamp, taking the last one if several tie.
                ISavedGameMetadata Last = (from A in meta where A.LastModifiedTimestamp == meta.Max(B => B.LastModifiedTimestamp) select A).Last();
                LoadLast.onClick.AddListener(delegate {
                    OpenCloudSave(Last.Filename);
                });
                // Fills the "<metadata>" placeholder in the label with the save's description.
                LoadLastTxt.text = LoadLastTxt.text.Replace("<metadata>", Last.Description);
                SavePanel.SetActive(true);
            }
        });
    }

    private void OpenCloudSave(string name)
    {
        // Both buttons stay disabled until Error restores them; on success the scene reloads
        // instead.
        LoadLast.interactable = false;
        Close.interactable = false;
        // Kept so Error can put the label back.
        loadLastText = LoadLastTxt.text;
        LocalizationManager.SetLocalizedText(LoadLastTxt, "Loading...");
        // Open and then ReadBinaryData must both succeed, and either failure status is shown
        // through Error.
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(name, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLastKnownGood, delegate (SavedGameRequestStatus status, ISavedGameMetadata OpenedMeta) {
            if (status == SavedGameRequestStatus.Success)
            {
                LocalizationManager.SetLocalizedText(LoadLastTxt, "Downloading...");
                PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(OpenedMeta, delegate (SavedGameRequestStatus LStatus, byte[] data) {
                    if (LStatus == SavedGameRequestStatus.Success)
                    {
                        LocalizationManager.SetLocalizedText(LoadLastTxt, "Restarting...");
                        ApplySaves(data);
                        // Reloading scene 0 starts the game again from the files just written.
                        SceneManager.LoadScene(0);
                    }
                    else
                    {
                        StartCoroutine(Error(LStatus.ToString()));
                    }
                });
            }
            else
            {
                StartCoroutine(Error(status.ToString()));
            }
        });
    }

    /// <summary>
    /// Shows the error for two seconds, then restores the label shown before the load and
    /// re-enables the buttons.
    /// </summary>
    private IEnumerator Error(string error)
    {
        LoadLastTxt.text = "Error: " + error;
        yield return new WaitForSeconds(2f);
        LoadLast.interactable = true;
        Close.interactable = true;
        LoadLastTxt.text = loadLastText;
    }

    private IEnumerator SaveBtnMsg(string msg)
    {
        // Shows msg for two seconds, then re-enables SaveBtn and restores its usual label.
        LocalizationManager.SetLocalizedText(SaveBtnTxt, msg);
        yield return new WaitForSeconds(2f);
        SaveBtn.interactable = true;
        LocalizationManager.SetLocalizedText(SaveBtnTxt, "Save game to cloud");
    }

    public static void SaveGame()
    {
        // Relies on Start having set instance, and automatic saves never force.
        instance.SaveToCloud(false);
    }

    public void SaveToCloud(bool force)
    {
        // Without sign-in nothing is sent and SaveBtn keeps its state.
        if (Social.localUser.authenticated)
        {
            SaveBtn.interactable = false;
            LocalizationManager.SetLocalizedText(SaveBtnTxt, "Saving...");
            PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("Save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLastKnownGood, (SavedGameRequestStatus status, ISavedGameMetadata metadata) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    // Played time serves as progress, one minute per passed mission. With 5 passed
                    // missions, a cloud copy at 3 minutes is replaced and one at 5 is not.
                    bool Overwrite = metadata.TotalTimePlayed < TimeSpan.FromMinutes(Mission.PassedMissions.Count);
                    LocalizationManager.SetLocalizedText(SaveBtnTxt, "Uploading...");
                    SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                    // The description names the last available mission and the save time, and
                    // FetchCloudSaves shows it in the panel.
                    builder = builder.WithUpdatedDescription("Mission: " + Mission.AvailableMissions.Last().Name + "\nSaved on: " + DateTime.Now);
                    builder = builder.WithUpdatedPlayedTime(TimeSpan.FromMinutes(Mission.PassedMissions.Count));
                    SavedGameMetadataUpdate updateForMetadata = builder.Build();
                    // Button saves always upload; automatic saves upload only when the cloud copy
                    // is behind and otherwise report Skipped.
                    if (force || Overwrite)
                    {
                        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(metadata, updateForMetadata, MergeSaves(), (SavedGameRequestStatus CommitStatus, ISavedGameMetadata CommitData) =>
                        {
                            if (CommitStatus == SavedGameRequestStatus.Success)
                            {
                                StartCoroutine(SaveBtnMsg("Success!"));
                            }
                            else
                            {
                                StartCoroutine(SaveBtnMsg("Error: " + CommitStatus.ToString()));
                            }
                        });
                    }
                    else
                    {
                        StartCoroutine(SaveBtnMsg("Skipped"));
                    }
                }
                else
                {
                    StartCoroutine(SaveBtnMsg("Error: " + status.ToString()));
                }
            });
        }
        else
        {
            Debug.Log("Not authenticated!");
        }
    }
}
