/*
 * Sets up a character model from saved CharacterData. It picks the hair and head, tints the hair
 * and skin, puts a country flag decal on the jersey, and swaps the racquet, jersey, pants and shoe
 * materials for the equipped items. LoadCharacter is the entry point and runs every step in order.
 * The other methods read the stored data, the lookup lists it fills, and fields and setup from the
 * Customization base class. Country, hair, head and colour values in the data are 1-based and are
 * turned into 0-based indices.
 */
using System;
using System.Collections.Generic;
using PlayerTags;

using UnityEngine;

public class CustomizationLoad : Customization
{
	[HideInInspector]
	public List<string> nationalities = new List<String>();

	private CharacterData data;
	private List<Texture> flagDecalTexture = new List<Texture>();

	public GameObject		jerseyObj;
	private List<EquipmentDetail> eqFullList = new List<EquipmentDetail>();
	private List<int> currentEquippedList = new List<int>();

	private Material racquetsMaterial;
	private Material clothesMaterial;
	private Material pantsMaterial;
	private Material shoesMaterial;
	private GameObject racquetsObj;
	private GameObject clothesObj;
	private GameObject pantsObj;
	private GameObject shoesObj;

	private void	Start()
	{

	}

	/// <summary>
	/// Order matters: the lists and the body object must be set before ShowSelected reads them, and
	/// LoadCharacterEquipment runs last because it replaces the jersey material and reapplies the
	/// flag. Each call appends to both lookup lists again, but lookups use only the first sixteen
	/// entries, which stay the same.
	/// </summary>
	public void	LoadCharacter(CharacterData _data)
	{
		data = _data;
		InitNationality();
		InitFlagDecal();
		InitCharacter();
		Init();
		HideAll();
		ShowSelected();
		LoadCharacterEquipment();
	}

	private void	InitNationality()
	{
		nationalities.Add("China");
		nationalities.Add("Denmark");
		nationalities.Add("England");
		nationalities.Add("France");
		nationalities.Add("Germany");
		nationalities.Add("India");
		nationalities.Add("Indonesia");
		nationalities.Add("Japan");
		nationalities.Add("Malaysia");
		nationalities.Add("Russia");
		nationalities.Add("Korea");
		nationalities.Add("Singapore");
		nationalities.Add("Spain");
		nationalities.Add("Thailand");
		nationalities.Add("USA");
		nationalities.Add("Vietnam");
	}

	private void	InitFlagDecal()
	{
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_cn"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_dm"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_en"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_fr"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_gm"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_id"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_in"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_jp"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_my"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_rs"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_kr"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_sg"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_sp"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_th"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_us"));
		flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_vn"));
	}

	private void	InitCharacter()
	{
		if (selectedBodySize == null)
		{
			// Without a chosen body, this component's own GameObject becomes the model root for
			// the later path lookups.
			selectedBodySize = gameObject;
		}
		meshPath = "geo_G/mesh_G/body_G/";
		materialPath = "Materials/Characters/";
	}

	private void	HideAll()
	{
		// Hides every hair and head up to the base class counts, so ShowSelected can turn on
		// exactly one of each.
		for (int i = 0; i < maxHair; ++i)
		{
			hairs[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < maxHead; ++i)
		{
			heads[i].gameObject.SetActive(false);
		}
	}

	private void	ShowSelected()
	{

		// Hair 1 shows hairs[0] and head 2 shows heads[1].
		hairs[data.Hair - 1].gameObject.SetActive(true);
		heads[data.Head - 1].gameObject.SetActive(true);
		GetCurrentJerseyObj();
		// A Country of 1 gives "China" and so flagDecalTexture[0].
		FlagDecalChanged(nationalities[(int)data.Country - 1]);
		ChangeHairColor((int)data.HairColor - 1);
		ChangeSkinColor((int)data.BodyColor - 1);
	}

	private void	ChangeHairColor(int _color)
	{
		// Tints only the hair picked by data.Hair, using the 0-based colour index passed from
		// ShowSelected.
		Material mat = hairs[data.Hair - 1].gameObject.GetComponentInChildren<Renderer>().material;
		mat.SetColor("_Color", hairColors[_color]);
	}

	private void	ChangeSkinColor(int _color)
	{
		List<Material>	materials = new List<Material>();

		// All four limb meshes and the shown head get the same colour, so the skin matches across
		// the model.
		materials.Add(selectedBodySize.transform.FindChild("geo_G/mesh_G/body_G/hand_G/L_hand_1").GetComponent<Renderer>().material);
		materials.Add(selectedBodySize.transform.FindChild("geo_G/mesh_G/body_G/hand_G/R_hand_1").GetComponent<Renderer>().material);
		materials.Add(selectedBodySize.transform.FindChild("geo_G/mesh_G/body_G/leg_G/L_leg_1").GetComponent<Renderer>().material);
		materials.Add(selectedBodySize.transform.FindChild("geo_G/mesh_G/body_G/leg_G/R_leg_1").GetComponent<Renderer>().material);
		materials.Add(heads[data.Head - 1].FindChild("head").GetComponent<Renderer>().material);

		foreach (Material mat in materials)
		{
			mat.SetColor("_Color", skinColors[_color]);
		}
	}

	public void		GetCurrentJerseyObj()
	{
		// The jersey is looked up under the chosen body through meshPath, so InitCharacter must
		// have run first.
		jerseyObj = selectedBodySize.transform.FindChild(meshPath + "clothes_G/jersey_5").gameObject;
	}

	public void		FlagDecalChanged(string _nationality)
	{
		// A name not in the list leaves the current decal unchanged.
		switch (_nationality)
		{

		case "China":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[0]);
			break;

		case "Denmark":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[1]);
			break;

		case "England":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[2]);
			break;

		case "France":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[3]);
			break;

		case "Germany":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[4]);
			break;

		case "India":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[5]);
			break;

		case "Indonesia":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[6]);
			break;

		case "Japan":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[7]);
			break;

		case "Malaysia":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[8]);
			break;

		case "Russia":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[9]);
			break;

		case "Korea":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[10]);
			break;

		case "Singapore":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[11]);
			break;

		case "Spain":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[12]);
			break;

		case "Thailand":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[13]);
			break;

		case "USA":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[14]);
			break;

		case "Vietnam":
			jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[15]);
			break;
		}
	}

	public void LoadCharacterEquipment()
	{
		// These paths are resolved from this component's own transform, not from selectedBodySize.
		racquetsObj = transform.Find("skeleton_G/root/back1/back2/back3/back4/back5/back6/R_arm1/R_arm2/R_arm3/R_arm4/Racquet_Player").gameObject;
		clothesObj = transform.Find("geo_G/mesh_G/body_G/clothes_G/jersey_5").gameObject;
		pantsObj = transform.Find("geo_G/mesh_G/body_G/pants_G/pant_1").gameObject;
		shoesObj = transform.Find("geo_G/mesh_G/body_G/shoes_G/shoe_1").gameObject;

		racquetsMaterial = racquetsObj.transform.renderer.material;
		clothesMaterial = clothesObj.transform.renderer.material;
		pantsMaterial = pantsObj.transform.renderer.material;
		shoesMaterial = shoesObj.transform.renderer.material;

		// The order is racquet, jersey, pant, shoe; the lookups below use indices 0 to 3 in this
		// order.
		currentEquippedList = new List<int>() { data.Racquet, data.Jersey, data.Pant, data.Shoe };

		//initialize list from equipmentManager
		eqFullList = EquipmentManager.instance.InitCompleteEquipmentList();
		// Each equipped id is compared as a string with the equipment list ids. The matching
		// entry's material path is loaded from Resources and put on the renderer, replacing the
		// material read above.
		racquetsMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[0].ToString())].materialPath);
		racquetsObj.renderer.material = racquetsMaterial;
		clothesMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[1].ToString())].materialPath);
		clothesObj.renderer.material = clothesMaterial;
		pantsMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[2].ToString())].materialPath);
		pantsObj.renderer.material = pantsMaterial;
		shoesMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[3].ToString())].materialPath);
		shoesObj.renderer.material = shoesMaterial;

		// The jersey now has a new material, so the decal set in ShowSelected is gone and must be
		// set again.
		GetCurrentJerseyObj();
		FlagDecalChanged(nationalities[(int)data.Country - 1]);
	}
}
