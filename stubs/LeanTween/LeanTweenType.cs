// Stand-in for LeanTweenType (LeanTween, asset-store tweening package): the easings the game uses.
public enum LeanTweenType { linear, easeInOutQuad, easeInOutElastic }
