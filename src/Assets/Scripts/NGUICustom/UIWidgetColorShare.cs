/*
 * Each frame, when _mainSprite's color differs from the last copied one (which starts white),
 * pushes it to every widget in _shareSprites.
 */
using UnityEngine;

public class UIWidgetColorShare : MonoBehaviour {
    public UIWidget _mainSprite;
    protected Color _mainColor = Color.white;
    public UIWidget[] _shareSprites = new UIWidget[0];

    void Update() {
        if( _mainColor != _mainSprite.color ) {
            _mainColor = _mainSprite.color;
            foreach( UIWidget widget in _shareSprites ) {
                widget.color = _mainColor;
            }
        }
    }
}
