// Stand-in for NGUI 2.x UIFilledSprite: a UISprite drawn in part (fillAmount / fillDirection live on UISprite).
public class UIFilledSprite : UISprite
{
}
