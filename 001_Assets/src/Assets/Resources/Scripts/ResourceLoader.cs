using UnityEngine;
using System;
using System.Collections.Generic;

// Loads the match's assets from Resources: stadium and character prefabs, a stadium's lightmaps and
// light probes, the flag sprites and the tournaments' logo sprites (each named after its country).
public class ResourceLoader
{
	private const string stadiumPath = "Prefabs/Stadiums/";
	private const string characterPath = "Prefabs/Characters/";
	private const string lightmapPath = "Lightmaps/";
	private const string lightProbesPath = "LightProbes/";
	private const string flagPath = "Textures/Flags/";
	private const string selnoraFlagPath = "Textures/Flags/Selnora/selnora";
	private const string tourneyLogoPath = "Textures/TourneyLogos/";

	public GameObject LoadStadium(string _fileName)
	{
		return Resources.Load<GameObject>(stadiumPath + _fileName);
	}

	// The customizable player models: Player_Slim, Player_Medium, Player_Large.
	public GameObject LoadCharacter(string _fileName)
	{
		return Resources.Load<GameObject>(characterPath + _fileName);
	}

	// The preset characters, by their CharacterData.FileName.
	public GameObject LoadAI(string _fileName)
	{
		return Resources.Load<GameObject>(characterPath + _fileName);
	}

	// The stadium's _count lightmaps: Lightmaps/<name>/LightmapFar-<i> and LightmapNear-<i>.
	public LightmapData[] LoadLightmap(string _fileName, int _count)
	{
		LightmapData[] lightmaps = new LightmapData[_count];
		for (int i = 0; i < _count; i++)
		{
			lightmaps[i] = new LightmapData();
			lightmaps[i].lightmapFar = Resources.Load<Texture2D>(lightmapPath + _fileName + "/LightmapFar-" + i);
			lightmaps[i].lightmapNear = Resources.Load<Texture2D>(lightmapPath + _fileName + "/LightmapNear-" + i);
		}
		return lightmaps;
	}

	public LightProbes LoadLightProbes(string _fileName)
	{
		return Resources.Load<LightProbes>(lightProbesPath + _fileName);
	}

	// One flag per nationality and sponsor team, named after the country in lower case.
	public Sprite[] LoadAllFlagSprite()
	{
		return LoadCountrySprites(flagPath, false);
	}

	public Sprite[] LoadSelnoraFlagSprite()
	{
		return new Sprite[] { Resources.Load<Sprite>(selnoraFlagPath) };
	}

	// One logo per country's tournament, named after the country in lower case.
	public Sprite[] LoadAllTourneyLogoSprite()
	{
		return LoadCountrySprites(tourneyLogoPath, true);
	}

	private Sprite[] LoadCountrySprites(string _folder, bool _withSelnora)
	{
		List<Sprite> sprites = new List<Sprite>();
		foreach (Country country in Enum.GetValues(typeof(Country)))
		{
			if (country == Country.NONE)
			{
				continue;
			}
			if (!_withSelnora && (country == Country.SELNORA_1 || country == Country.SELNORA_2))
			{
				continue;
			}
			Sprite sprite = Resources.Load<Sprite>(_folder + country.ToString().ToLower());
			if (sprite != null)
			{
				sprites.Add(sprite);
			}
		}
		return sprites.ToArray();
	}
}
