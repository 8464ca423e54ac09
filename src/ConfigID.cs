/*
 * Holds fixed integer codes for item boxes, currencies and energy, a set of numbered type codes
 * from 1 to 12, and two eight-digit hex strings, none of which change at run time. Some numbers
 * repeat across groups: CATEGORY_TRANGBI and TYPE_NANGCAP are both 1, and UNLOCK_EVENT and
 * TYPE_DAUTRUONG are both 6. A value therefore only has meaning together with the field it is
 * compared against.
 */
using UnityEngine;

public class ConfigID {
	public const int CATEGORY_TRANGBI = 1;

	//--------------------------------- truong hop dac biet --------------------------------//
	//BOX ITEM
	public const int BOX_BLUE = 2000;
	public const int BOX_PURPLE = 2001;
	public const int BOX_RED = 2002;
	public const int BOX_YELLOW = 2003;

	//ITEM KHAC
	public const int GOLD = 2020;
	public const int SILVER = 2021;
	public const int MYSGEM = 2022;
	public const int SOUL = 2023;
	public const int EXP = 2024;
	public const int ENERGY = 5000;
	public const int UNLOCK_EVENT = 6;

	public const int RUONG_TAN_THU_ITEM_ID = 39;
	//----------------------------------------- END -----------------------------------------//

	//KIEM THE - HIEP SI
	public const int TYPE_NANGCAP = 1;
	public const int TYPE_CUAHANG = 2;
	public const int TYPE_SUKIEN = 3;
	public const int TYPE_HOATDONG = 4;
	public const int TYPE_THANBI = 5;
	public const int TYPE_DAUTRUONG = 6;
	public const int TYPE_TUANTRA = 7;
	public const int TYPE_LIENDAAU = 8;
	public const int TYPE_MOBAC = 9;
	public const int TYPE_QUANDOAN = 10;
	public const int TYPE_THACHDAU = 11;
	public const int TYPE_LORIA = 12;
	public const string MYCOLOR = "f230c1FF";

	public const string MYCREATOR = "fdca00ff";


}
