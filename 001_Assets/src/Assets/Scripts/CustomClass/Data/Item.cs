/*
 * Plain item record whose constructor makes every field optional, so new Item() gives empty
 * strings and zero type, stats and price; unlike EquipmentData, its stats are ints.
 */
using UnityEngine;

public class Item
{
	public string item_name;
	public int item_type;
	public int item_offense;
	public int item_defense;
	public int item_accuracy;
	public int item_price;
	public string item_path;
	public Item(string _name = "", int _type = 0, int _offense = 0, int _defense = 0, int _accuracy = 0, int _price = 0, string _path = "")
	{
		item_name = _name;
		item_type = _type;
		item_offense = _offense;
		item_defense = _defense;
		item_accuracy = _accuracy;
		item_price = _price;
		item_path = _path;
	}
}
