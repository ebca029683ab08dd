/*
 * Abstract base for character customization: it builds fixed hair and skin color palettes and
 * collects the hair and head variant transforms found under the selected body-size model.
 * Subclasses must assign selectedBodySize and meshPath before calling Init, because InitHair and
 * InitHead look children up under that model. The shared index field works as a fill cursor, and
 * each fill resets it afterwards. The Find helpers load textures, materials and sprites from
 * Resources folders.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Customization : MonoBehaviour 
{    
    protected GameObject myCharacter;
    protected GameObject playerSlim;
    protected GameObject playerMedium;
    protected GameObject playerLarge;
    protected GameObject selectedBodySize;

    protected Dictionary<string, int> savedChar;

    protected string meshPath;    
    protected string materialPath;

    protected int maxBody;
    protected Transform[] bodies;

    protected int maxHair;
    protected Transform[] hairs;
    
    protected int maxHead;
    protected Transform[] heads;

    /// <summary>
    /// Write cursor shared by InitHair and InitHead; it must be 0 on entry, and each of them resets
    /// it after filling its array.
    /// </summary>
    protected int index = 0;

    protected List<Color32> skinColors = new List<Color32>();
    protected List<Color32> hairColors = new List<Color32>();

    protected void Init()
    {
        // InitColor appends to the lists without clearing them, so each extra call to Init adds
        // four more entries to each palette.
        InitColor();
        InitHair();
        InitHead();
    }

    protected void InitColor()
    {
        //## COLOR
        hairColors.Add(new Color32(60, 60, 60, 255));
        hairColors.Add(new Color32(255, 0, 0, 255));
        hairColors.Add(new Color32(61, 108, 246, 255));
        hairColors.Add(new Color32(255, 236, 79, 255));

        skinColors.Add(new Color32(237, 184, 122, 255));
        skinColors.Add(new Color32(232, 172, 119, 255));
        skinColors.Add(new Color32(200, 149, 115, 255));
        skinColors.Add(new Color32(183, 131, 108, 255));
    }

    protected void InitBody()
    {
        // Slot 0 is slim, 1 is medium and 2 is large; playerSlim, playerMedium and playerLarge
        // must already be assigned, since Init does not call this method.
        maxBody = 3;
        bodies = new Transform[maxBody];
        bodies[0] = playerSlim.transform;
        bodies[1] = playerMedium.transform;
        bodies[2] = playerLarge.transform;
    }


    protected void InitHair()
    {
        // The array is sized from the child count and then filled in enumeration order; if the
        // lookup finds nothing, reading childCount throws.
        maxHair = FindAllChild("hair_G").childCount;
        hairs = new Transform[maxHair];
        foreach (Transform child in FindAllChild("hair_G"))
        {
            hairs[index] = child;
            index++;
        }
        ResetIndex();
    }

    protected void InitHead()
    {
        maxHead = FindAllChild("head_G").childCount;
        heads = new Transform[maxHead];
        foreach (Transform child in FindAllChild("head_G"))
        {
            heads[index] = child;
            index++;
        }
        ResetIndex();
    }

    protected GameObject FindGameObject(string _path)
    {
        return GameObject.Find(_path);
    }

    protected Transform FindAllChild(string _path)
    {
        // meshPath and _path are joined without a separator, so meshPath has to carry any trailing
        // slash.
        return selectedBodySize.transform.FindChild(meshPath + _path);
    }

    protected Texture[] FindAllTexture(string _path)
    {
        return Resources.LoadAll<Texture>(materialPath + _path);
    }

    protected Material[] FindAllMaterial(string _path)
    {
        return Resources.LoadAll<Material>(materialPath + _path);
    }

    protected Sprite[] FindAllSprite(string _path)
    {
        // Uses a fixed folder prefix instead of materialPath.
        return Resources.LoadAll<Sprite>("Textures/Flags/Large/" + _path);
    }

    protected void ResetIndex()
    {
        index = 0;
    }
}
