// Stand-in for NGUI 2.x TweenScale: a scale tween (see UITweener).
public class TweenScale : UITweener
{
}
