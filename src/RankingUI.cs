/*
 * Ranking window showing the first three entries of RankingDataProxy's list, each as the name, "
 * --  " and the score. It refreshes on every Open. Closing sends HideMainButton false so StartUI
 * shows its buttons again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingUI : WindowAnimatorBase {
    public Button closeButton;
    public Text oneText;
    public Text twoText;
    public Text threeText;
    public override void Init() {
        base.Init();
        closeButton.onClick.AddListener(CloseClick);

    }
    public override void Open() {
        base.Open();

        UpdatePanel();
    }
    private void UpdatePanel() {
        // Cleared first so slots without an entry stay blank, e.g. two entries leave threeText
        // empty.
        oneText.text = string.Empty;
        twoText.text = string.Empty;
        threeText.text = string.Empty;
        // Entries appear in list order, which AddData keeps sorted highest score first.
        if (RankingDataProxy._Instance.data.ranks.Count > 0) {
            oneText.text = RankingDataProxy._Instance.data.ranks[0].Name + " --  " + RankingDataProxy._Instance.data.ranks[0].Score.ToString();
        }
        if (RankingDataProxy._Instance.data.ranks.Count > 1) {
            twoText.text = RankingDataProxy._Instance.data.ranks[1].Name + " --  " + RankingDataProxy._Instance.data.ranks[1].Score.ToString();
        }
        if (RankingDataProxy._Instance.data.ranks.Count > 2) {
            threeText.text = RankingDataProxy._Instance.data.ranks[2].Name + " --  " + RankingDataProxy._Instance.data.ranks[2].Score.ToString();
        }
    }
    private void CloseClick() {
        EventCenterManager._Instance.SendMessage<bool>(EventType.HideMainButton, false);
        UIManager._Instance.CloseWindow(WindowName.RankingUI, null);
        AudioManager._Instance.PlayAudioEffect("Button");
    }
}
