/*
 * Pins a marker for a target object to one edge of the screen. The marker shows the target's
 * profile photo from a URL or, for an NPC, an atlas icon. It remembers the last URL and NPC id so
 * SetActive(true) can redraw the icon. SetRotation takes a side and moves the marker along that
 * edge, tracking the target's viewport position, and turns it outward while the icon group turns
 * the opposite way. Clicking the marker focuses the camera on the target unless the tutorial flag
 * is set. The remaining methods are standalone angle helpers.
 */
using UnityEngine;
using EZData;


public class RsUICharOuterPosBalloon : MonoBehaviour 
{
    /// <summary>
    /// Last side passed to SetRotation.
    /// </summary>
    OuterSide outerSide;

    public RsObjectHandler targetHandler;
    public GameObject IconGroup;
    public UISprite IconNguiSprite;
    public UI2DSprite IconProfileSprite;
    public RsUIUrlImageLoader PhotoImageLoader;
    public UISprite Sprite_BG;
    public Color Color_Character;
    public Color Color_NPC;

    /// <summary>
    /// These last-shown values are replayed by SetActive(true), which picks between them using the
    /// target's display type.
    /// </summary>
    int currentNpcId = 0;
    string currentUrl = string.Empty;


    void Awake()
    {
        
    }

    public void OnClickItem()
    {
        // While the tutorial runs, the click does nothing.
        if (Constants.IsStartTutorial == false)
            CameraCtrl.instance.FocusTarget(targetHandler.gameObject);
    }

    public void SetProfileIcon(string url)
    {
        currentUrl = url;
        Sprite_BG.color = Color_Character;

        // Both sprite icons are hidden in the character path, so only the photo loader can show.
        IconNguiSprite.gameObject.SetActive(false);
        IconProfileSprite.gameObject.SetActive(false);

        // A null or empty URL hides the photo loader, leaving just the tinted background.
        if(!string.IsNullOrEmpty(url))
        {
            PhotoImageLoader.gameObject.SetActive(true);

            // c2s_sendMyAvatarInfo : Character Photo image 인지.. Home Photo Image 인지 알수가 없음.
            if (url.StartsWith("http") == true)
                RsUtil.SetProfileImage(url, PhotoImageLoader, null, true, false);
            else
                RsUtil.SetProfileImage(url, PhotoImageLoader, null);
        }
        else
        {
            PhotoImageLoader.gameObject.SetActive(false);
        }
    }

    public void SetProfileIcon_NPC(int npcId)
    {
        currentNpcId = npcId;
        Sprite_BG.color = Color_NPC;

        IconNguiSprite.gameObject.SetActive(true);
        IconProfileSprite.gameObject.SetActive(false);
        PhotoImageLoader.gameObject.SetActive(false);

        // The atlas sprite is set only when the NPC row exists and has a non-empty icon name.
        ZenteDex.GameData.DBC_NpcData dbcNpc = ZenteDex.GameData.DBC_NpcData.GetData(npcId);
        if (dbcNpc != null)
        {
            if (!string.IsNullOrEmpty(dbcNpc.NpcIcon))
            {
                RsUtil.SetActive(IconNguiSprite, true);

                RsUIAtlasManager.Get.SetSpriteInfo(IconNguiSprite, dbcNpc.AtlasType, dbcNpc.NpcIcon.ToString());
            }
        }


    }

    /// <summary>
    /// 외곽의 상황에 따라서 회전값을 지정해준다.
    /// 그라인 말에 -를 제거
    /// </summary>
    /// <param name="target"></param>
    public void SetRotation(Vector3 target, OuterSide side)
    {
        outerSide = side;
        Vector3 originPos = transform.position;
        // Viewport coordinates run from 0 to 1 across the screen, so values outside that range
        // mean the target is off-screen.
        Vector3 target2DPos = UnityEngine.Camera.main.WorldToViewportPoint(target);
        float rotZ = 0.0f;
        switch (side)
        {
            case OuterSide.TOP:
                rotZ = 0.0f;

                // TOP follows the target's x and pins y at 0.93 of the viewport. BOTTOM pins y at
                // 0.
                transform.position = RsUtil.CalcWorldToNgui(UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(target2DPos.x, 0.93f, originPos.z)));
                break;
            case OuterSide.BOTTOM:
                rotZ = 180.0f;

                transform.position = RsUtil.CalcWorldToNgui(UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(target2DPos.x, 0.0f, originPos.z)));
                break;
            case OuterSide.LEFT:
                // LEFT follows the target's y on the x = 0 edge. Past 1.1 or below -0.1 the marker
                // snaps to the top or bottom corner and turns diagonally. For example, y = 1.3
                // gives height 0.93 and rotZ -45.
                rotZ = -90;
                float leftHeight = target2DPos.y;

                // TOP / BOTTOM 시작할때 살짝 튀어나온 현상 
                // 부드럽게 시작하기 위해서.. 
                if (target2DPos.y > 1.1f)       // 수정전 1.0 -> 1.1f
                {
                    leftHeight = 0.93f;
                    rotZ = -45.0f;
                }
                else if (target2DPos.y < -0.1f) // 수정전 0.0 -> -0.1f
                {
                    leftHeight = 0.0f;
                    rotZ = -135.0f;
                }
                transform.position = RsUtil.CalcWorldToNgui(UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(0.0f, leftHeight, originPos.z)));
                break;

            case OuterSide.RIGHT:
                // RIGHT mirrors LEFT on the x = 1 edge with positive angles: 90 along the edge, 45
                // at the top corner and 135 at the bottom.
                rotZ = 90.0f;
                float rightHeigth = target2DPos.y;

                // TOP / BOTTOM 시작할때 살짝 튀어나온 현상 
                // 부드럽게 시작하기 위해서
                if (target2DPos.y > 1.1f)       // 수정전 1.0 -> 1.1f
                {
                    rightHeigth = 0.93f;
                    rotZ = 45.0f;
                }
                else if (target2DPos.y < -0.1f) // 수정전 0.0 -> -0.1f
                {
                    rightHeigth = 0.0f;
                    rotZ = 135.0f;
                }

                transform.position = RsUtil.CalcWorldToNgui(UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(1.0f, rightHeigth, originPos.z)));
                break;
        }
        // The balloon turns by -rotZ and its icon group by +rotZ, so the icon stays upright. For
        // RIGHT the balloon turns -90° and the icon +90°.
        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -rotZ);
        IconGroup.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotZ);
    }

    public void SetActive(bool flag)
    {
        // The GameObject is toggled only when its state differs, but the icon is redrawn on every
        // call with true.
        if (gameObject.activeSelf != flag)
            this.gameObject.SetActive(flag);

        if(flag == true)
        {
            if(targetHandler.DisplayType == RsObjectHandler.eDisplay.Npc)
            {
                SetProfileIcon_NPC(currentNpcId);
            }
            else
            {
                SetProfileIcon(currentUrl);
            }
            
        }
    }

    public float ContAngle(Vector3 fwd, Vector3 targetDir)
    {
        // Vector3.Angle is unsigned, from 0 to 180. The side test below extends it to 0–360.
        float angle = Vector3.Angle(fwd, targetDir);

        // 반시계
        if (AngleDir(fwd, targetDir, Vector3.up) == -1)
        {
            // 카운트 시계
            angle = 360.0f - angle;

            if (angle > 359.9999f)
                angle -= 360.0f;

            return angle;
        }
        else
        {
            // 시계
            return angle;
        }
    }

    ///
    ///
    /// Returns -1 when to the left
    /// 
    /// Returns +1 when to the right
    /// 
    /// and 0 when forward
    /// 
    public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // Cross product sign measured against up: fwd (0,0,1) and target (1,0,0) give cross
        // (0,1,0) and dot +1, which is right.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0)
        {
            return 1;
        }
        else if (dir < 0.0)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public float AngleBetween(Vector2 vector1, Vector2 vector2)
    {
        // The 2D cross and dot products feed Atan2, giving a signed angle from -180 to 180 degrees
        // that is positive counterclockwise. (1,0) to (0,1) gives sin 1, cos 0 and 90°.
        float sin = vector1.x * vector2.y - vector2.x * vector1.y;
        float cos = vector1.x * vector2.x + vector1.y * vector2.y;

        return Mathf.Atan2(sin, cos) * (180 / Mathf.PI);
    }
}
