/*
 * Holds the detail data for one lake; Lake.FillMeUp copies it into a Lake with the same id.
 * height_markers is JSON text for an array of HeightMarker, and GPS corners come as separate
 * latitude and longitude floats.
 */
using UnityEngine;

public class LongLakeResponse
{
	public int id;
	public string height_markers;
	public string lake_type;
	public string creeks_out;
	public string creeks_in;
	public float gps_lowerleft_lat;
	public float gps_lowerleft_long;
	public float gps_upperright_lat;
	public float gps_upperright_long;
	public string other_info_du;
	public string other_info_en;
	public string other_info_dk;
	public string other_info_de;
	public string contact_phone;
	public string contact_link;
	public string air0; //images
	public string air1; //images
	public string air2; //images
	public string air3; //images
	public string scr0; //screenMap
	public string scr1; //screenMap
	public string scr2; //screenMap
	public string scr3; //screenMap
	public string model;
	public float depth;
	public string[] lake_fish;
	public string lake_version;
}
