/*
 * Tints the UIWidget on the same object with the product of two colors, so each setter changes one
 * factor and keeps the other; e.g. white times (1,1,1,0.5) halves only alpha. Without a widget,
 * setters just store the color.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsUISpriteColors : MonoBehaviour
{
    protected UIWidget myWidget;

    public Color FirstColor = new Color(1, 1, 1, 1);
    public Color SecondColor = new Color(1, 1, 1, 1);

    void Awake()
    {
        myWidget = gameObject.GetComponent<UIWidget>();
    }

    public void SetFirstColor(Color color)
    {
        FirstColor = color;

        if (myWidget != null)
        {
            myWidget.color = FirstColor * SecondColor;
        }
    }

    public void SetSecondColor(Color color)
    {
        SecondColor = color;

        if (myWidget != null)
        {
            myWidget.color = FirstColor * SecondColor;
        }
    }

    public void Update()
    {
    }
}
