/*
 * Plain data record for location details tied to an IP address, with eleven public fields and a
 * ToString that prints one labeled field per line.
 */
using UnityEngine;

public class ZALVITIAGeolocationData
{	
	public string ip;
	public string country_code;
	public string country_name;
	public string region_code;
	public string region_name;
	public string city;
	public string zip_code;
	public string time_zone;
	public float latitude;
	public float longitude;
	public int metro_code;

	public override string ToString()
	{
		// Latitude and longitude go through float.ToString, so their decimal separator follows the
		// current culture, for example 52.5 or 52,5.
		return string.Format("GeoLocation Data:\nIP: {0}\nCountry Code: {1}\nCountry Name: {2}\nRegion Code: {3}\nRegion Name: {4}\nCity: {5}\nZip-Code: {6}\nTimezone: {7}\nLatitude: {8}\nLongitude: {9}\nMetro Code: {10}", ip, country_code, country_name, region_code, region_name, city, zip_code, time_zone, latitude.ToString(), longitude.ToString(), metro_code.ToString() );
	}
}//eoclass ZALVITIAGeolocationData
