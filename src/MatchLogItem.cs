/*
 * Fills one match log row with its time text, log text and a one-based row number, showing the
 * background only on odd indexes to stripe alternate rows.
 */
using UnityEngine;

public class MatchLogItem : MonoBehaviour
{
    public tk2dSlicedSprite bg;
    public tk2dTextMesh stt;
    public tk2dTextMesh time;
    public tk2dTextMesh log;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void setMatchLog(tofu.god.model.MatchLog matchLog, int index)
    {
        this.bg.gameObject.SetActive(index % 2 == 1);
        this.time.text = matchLog.timeLog;
        this.log.text = matchLog.gameLog;
        // The index is zero-based, so index 0 is shown as "1".
        this.stt.text = (index + 1) + string.Empty;
    }
}
