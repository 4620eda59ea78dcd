/*
 * Binds five NGUI sliders to tuning values on the CameraCtrl singleton and shows each value in a
 * label. Start registers the change handlers and then seeds the sliders and labels from the
 * camera's current values. Each handler writes its slider position back to the camera and
 * refreshes its label. Zoom and move speeds are set to ten times the slider position, while the
 * buffer values pass through unscaled.
 */
using UnityEngine;

public class CameraUIDevCtrl : MonoBehaviour {

    public UISlider slider_Zoom;
    public UISlider slider_Move;

    public UILabel label_Zoom_value;
    public UILabel label_Move_value;


    public UISlider slider_Buffer_X;
    public UISlider slider_Buffer_Y;
    public UISlider slider_Buffer_Speed;

    public UILabel label_Buffer_X_value;
    public UILabel label_Buffer_Y_value;
    public UILabel label_Buffer_Speed_value;

    /// <summary>
    /// Cached camera controller; it stays null if no instance exists at init, and the buffer
    /// handlers then retry the lookup on each change.
    /// </summary>
    private CameraCtrl cameraCtrl = null;
    

	void Start () {
        slider_Zoom.onChange.Add(new EventDelegate(this.OnChangeZoomSlider));
        slider_Move.onChange.Add(new EventDelegate(this.OnChangeMoveSlider));

        slider_Buffer_X.onChange.Add(new EventDelegate(this.OnChangeSlider_BufferX));
        slider_Buffer_Y.onChange.Add(new EventDelegate(this.OnChangeSlider_BufferY));
        slider_Buffer_Speed.onChange.Add(new EventDelegate(this.OnChangeSlider_BufferSpeed));

        init();

	}
	
	void Update () {
	
	}

    /// <summary>
    /// The zoom and move sliders get one tenth of the camera value, the inverse of the handlers'
    /// times ten: a MoveSpeed of 4 puts the slider at 0.4.
    /// </summary>
    void init()
    {
        cameraCtrl = CameraCtrl.instance;
        
        if (cameraCtrl != null)
        {
            slider_Zoom.value = cameraCtrl.m_ZoomSpeed * 0.1f;
            slider_Move.value = cameraCtrl.MoveSpeed * 0.1f;

            label_Zoom_value.text = "" + cameraCtrl.m_ZoomSpeed;
            label_Move_value.text = "" + cameraCtrl.MoveSpeed;

            slider_Buffer_X.value = cameraCtrl.ZoomBuffer.x;
            slider_Buffer_Y.value = cameraCtrl.ZoomBuffer.y;
            slider_Buffer_Speed.value = cameraCtrl.ZoomSpeed_Buffer_Out;

            label_Buffer_X_value.text = "" + cameraCtrl.ZoomBuffer.x;
            label_Buffer_Y_value.text = "" + cameraCtrl.ZoomBuffer.y;
            label_Buffer_Speed_value.text = "" + cameraCtrl.ZoomSpeed_Buffer_Out;

        }
    }

    void OnChangeZoomSlider()
    {
        // Looks up the singleton on every change instead of relying on the cached field; nothing
        // happens unless both the camera and the label exist.
        cameraCtrl = CameraCtrl.instance;
        if (cameraCtrl != null && label_Zoom_value != null)
        {
            cameraCtrl.m_ZoomSpeed = slider_Zoom.sliderValue * 10f;
            label_Zoom_value.text = "" + cameraCtrl.m_ZoomSpeed;
        }
    }

    void OnChangeMoveSlider()
    {
        cameraCtrl = CameraCtrl.instance;
        if (cameraCtrl != null && label_Move_value != null)
        {
            cameraCtrl.MoveSpeed = slider_Move.sliderValue * 10f;
            label_Move_value.text = "" + cameraCtrl.MoveSpeed;
        }
    }

    void OnChangeSlider_BufferX()
    {
        if (cameraCtrl == null)
            cameraCtrl = CameraCtrl.instance;

        if (cameraCtrl != null && label_Buffer_X_value != null)
        {
            // The buffer is copied out, one axis is replaced and the whole Vector2 is written
            // back, since a Vector2 is a value type and the other axis must be kept.
            Vector2 tempv2 = cameraCtrl.ZoomBuffer;
            tempv2.x = slider_Buffer_X.value;

            cameraCtrl.ZoomBuffer = tempv2;
            label_Buffer_X_value.text = "" + cameraCtrl.ZoomBuffer.x;
            
        }
    }

    void OnChangeSlider_BufferY()
    {
        if (cameraCtrl == null)
            cameraCtrl = CameraCtrl.instance;

        if (cameraCtrl != null && label_Buffer_Y_value != null)
        {
            Vector2 tempv2 = cameraCtrl.ZoomBuffer;
            tempv2.y = slider_Buffer_Y.value;

            cameraCtrl.ZoomBuffer = tempv2;
            label_Buffer_Y_value.text = "" + cameraCtrl.ZoomBuffer.y;

        }
    }
    void OnChangeSlider_BufferSpeed()
    {
        if (cameraCtrl == null)
            cameraCtrl = CameraCtrl.instance;

        if (cameraCtrl != null && label_Buffer_Speed_value != null)
        {
            cameraCtrl.ZoomSpeed_Buffer_Out = slider_Buffer_Speed.value;
            label_Buffer_Speed_value.text = "" + cameraCtrl.ZoomSpeed_Buffer_Out;

        }
    }

}
