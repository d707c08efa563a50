// NGUI stand-in: the base of sprite widgets.
public class UIBasicSprite : UIWidget
{
}
