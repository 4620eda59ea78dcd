/*
 * Plays a one-shot guide animation that moves a farm icon across the UI. ShowFarmingDragGuide
 * loads the farm record into the shared CDFarmData context, sets the icon sprite, places the
 * window at the start point and resets the timer. Update then moves the window toward the end
 * point each frame and closes it once DraggingDuration has elapsed. Both points keep the window's
 * own z, so only x and y travel.
 */
using UnityEngine;
using ZenteDex;

public class RsUIWindowFarmingDragGuide : RsUIWindow
{
	public UISprite IconSprite;
    public UITweener.Method DraggingMethod = UITweener.Method.Linear;
    public float DraggingDuration = 1f;
    /// <summary>
    /// Seconds since the last ShowFarmingDragGuide call; Update stops advancing it once it reaches
    /// DraggingDuration.
    /// </summary>
    protected float ElapsedSeconds = 0f;
    public AnimationCurve DraggingCurve = new AnimationCurve(
                                            new Keyframe(0f, 0f, 0f, 1f),
                                            new Keyframe(1f, 1f, 1f, 0f));

    protected Vector3 StartUIWorldPos = Vector3.zero;
    protected Vector3 EndUIWorldPos = Vector3.zero;

	#region Functions

    public void ShowFarmingDragGuide(ZenteDex.GameData.DBC_FarmData dbcFarmData, 
                                     Vector3 uiWorldStart, Vector3 uiWorldEnd)
    {
        ZenteDex.GameContext.CDFarmData.Get.InitFarmData(dbcFarmData);

        RsUIAtlasManager.Get.SetSpriteInfo(IconSprite, 
            dbcFarmData.AtlasType, dbcFarmData.IconId);

        transform.position = new Vector3(uiWorldStart.x, uiWorldStart.y, 
                                         transform.position.z);

        StartUIWorldPos = new Vector3(uiWorldStart.x, uiWorldStart.y, 
            transform.position.z);

        EndUIWorldPos = new Vector3(uiWorldEnd.x, uiWorldEnd.y, 
                                         transform.position.z);

        this.ElapsedSeconds = 0f;

        ShowWindow();
    }

    public void Update()
    {
        // 업데이트 중.
        if (this.ElapsedSeconds < this.DraggingDuration)
        {
            this.ElapsedSeconds += Time.deltaTime;

            // Progress runs from 0 to 1; for example, a duration of 2 with 0.5 s elapsed gives
            // 0.25 before easing.
            float amount = Mathf.Clamp01(this.ElapsedSeconds / this.DraggingDuration);

            if (this.DraggingCurve != null)
            {
                // The easing method is applied first, and its result is then reshaped by the
                // curve.
                amount = this.DraggingCurve.Evaluate(
                    UITweener.EvaluateByMethod(DraggingMethod, amount, false));
            }
            else
            {
                amount = UITweener.EvaluateByMethod(DraggingMethod, amount, false);
            }

            transform.position = Vector3.Lerp(StartUIWorldPos, 
                                                    EndUIWorldPos, amount);

            if (this.ElapsedSeconds >= this.DraggingDuration)
            {
                CloseWindow();
            }
        }
        else
        {
            // After the run ends, the window is pinned to the end point.
            transform.position = EndUIWorldPos;
        }
    }

	#endregion
}
