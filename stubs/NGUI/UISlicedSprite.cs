// Replacement for the NGUI plug-in: a nine-sliced sprite, a UISprite here.
public class UISlicedSprite : UISprite
{
}
