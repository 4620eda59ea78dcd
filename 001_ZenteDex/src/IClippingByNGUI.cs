/// <summary>
/// An object whose renderers are clipped by an NGUI panel.
/// </summary>
public interface IClippingByNGUI
{
    RsRendererClippingByNGUI[] GetClippingByNGUIs(bool init);
}
