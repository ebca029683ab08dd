// Stand-in for LeanTween: the LeanTweenType ease names the game's scripts use. The numbers are
// LeanTween's own, so values written by number in serialized data keep their meaning.
// notUsed is what unset LeanTweenType fields hold; it eases linearly.
public enum LeanTweenType
{
    notUsed = 0,
    easeOutQuad = 2,
    easeInOutQuad = 4,
    easeOutQuart = 9,
    easeInOutCirc = 22
}
