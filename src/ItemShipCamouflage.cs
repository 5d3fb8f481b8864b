/*
 * Gives a loadout item its camouflage and an icon sprite. The Camouflage property swaps in the
 * loadout's default texture when the item is marked default. CamoIcon falls back to the item's own
 * icon when no camouflage is set, and otherwise builds a sprite once and caches it.
 */
using UnityEngine;

public class ItemShipCamouflage : MonoBehaviour {

    [SerializeField]
    private Camouflage _camouflage = new Camouflage();
    public bool _isDefault = false;
    private Sprite _chacedCamoIcon;

    public Camouflage Camouflage {
        get
        {
            // With _isDefault set, every read rewrites the stored texture with BB_LodoutData's
            // default one.
            _camouflage.Texture = _isDefault ? BB_LodoutData.instance.DefaultCamouflage.Texture : _camouflage.Texture;
            return _camouflage;
        }
    }

    public Sprite CamoIcon
    {
        get
        {
            // With no camouflage, the BB_Item icon is fetched again on every read.
            if (_camouflage == null)
            {
                _chacedCamoIcon = this.GetComponent<BB_Item>().GetIcon();
                return _chacedCamoIcon;
            }
            if (_chacedCamoIcon != null)
            {
                return _chacedCamoIcon;
            }
            // The sprite covers the full width and the lower half of the texture, since Unity
            // sprite rects start at the bottom; the texture must be a Texture2D for the cast.
            _chacedCamoIcon = Sprite.Create((Texture2D)_camouflage.Texture, new Rect(0, 0, (float)_camouflage.Texture.width, _camouflage.Texture.height / 2f), new Vector2(0.5f, 0.5f));
            return _chacedCamoIcon;
        }
    }
}
