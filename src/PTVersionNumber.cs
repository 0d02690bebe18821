using UnityEngine;

using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class PTVersionNumber
{
	// a concrete version number always has numerical values in each position
	public int major = 0;
	public int minor = 0;
	public int bugfix = 0;
	public int other = 0;
	public bool dev = false;

	// API functions

	public PTVersionNumber()
	{

	}
	public PTVersionNumber( int major, int minor, int bugfix, int other, bool dev = false)
	{
		this.major = major;
		this.minor = minor;
		this.bugfix = bugfix;
		this.other = other;
		this.dev = dev;
	}
	
	public override string ToString()
	{
		return major +"."+ minor +"."+ bugfix +"."+ other;
	}

	public int ToInt()
	{
		return (major * 1000000) + (minor * 10000) + (bugfix * 100) + other;
	}
	
	public bool IsDevBuild()
	{
		return dev;
	}
	
	public static PTVersionNumber ConvertFromString( string VersionString )
	{
		PTVersionNumber parsedVN =  new PTVersionNumber();

		VersionString = VersionString.ToLower();
		if (VersionString.Contains("dev"))
		{
			parsedVN.dev = true;
		}
		VersionString = Regex.Replace(VersionString, "[^.0-9]" , String.Empty);

		VersionString = VersionString.Trim(new Char[]{' ','*', '.'});

		string[] values = VersionString.Split(char.Parse("."));	
		if(values != null)
		{
			List<string> list = new List<string>(values);

			if(list != null  )
			{
				int len  = list.Count;

				if (len > 0)
				{
					bool foundNonzero = false;

					// Remove leading zeros i.e.    0.6..133 ==> 6..133
					for( int l=0; l<list.Count; l++)
					{
						if (!foundNonzero && list[l] == "0")
						{
							// step back so the part that moves into this place is tested too
							list.RemoveAt(l);
							l--;
						}
						else
						{
							// once we find a non zero, keep the entire 
							// string, zeros might be meaningful
							foundNonzero = true;
						}
					}
				}

				len = list.Count;

				// A single part leaves all fields at 0, so "7" parses as not set.
				if( len == 2)
				{
					parsedVN.major	= strToInt(list[0]);
					parsedVN.minor	= strToInt(list[1]);
				}

				if( len >= 3)
				{
					parsedVN.major	= strToInt(list[0]);
					parsedVN.minor	= strToInt(list[1]);
					parsedVN.bugfix	= strToInt(list[2]);
				}

				if (len > 3)
				{
					parsedVN.other	= strToInt(list[3]);
				}
			}
		}

		return parsedVN;
	}

	private static int strToInt( string value )
	{
		int v = 0;
		if( ! int.TryParse( value, out v))
		{

		}
		return v; 
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as PTVersionNumber);
	}

	/// <summary>
	/// Equality ignores the dev flag, and so does GetHashCode.
	/// </summary>
	public bool Equals(PTVersionNumber obj)
	{
		bool ret = true;

		if( System.Object.ReferenceEquals( obj, null ) )
		{
			ret = false;
		}
		else if (this != obj)
		{
			ret = false;
		}

		return ret;
	}

	private static int CheckValue( int v1, int v2 )
	{
		int check = 0;
		
		if( v1 == v2)
		{
			check = 0;
		}
		else if( v1 < v2)
		{
			check = -1;
		}
		else if( v1 > v2)
		{
			check = 1;
		}
		
		return check;
	}

	public override int GetHashCode()
	{
		const int odd_prime = 486187739;
		int hash = 17;

		hash = (hash * odd_prime) + major.GetHashCode();
		hash = (hash * odd_prime) + minor.GetHashCode();
		hash = (hash * odd_prime) + bugfix.GetHashCode();
		hash = (hash * odd_prime) + other.GetHashCode();

		return hash;
	}

	// this is what we need to display in the UI
	public static string GetCurrentVersionNumberStr()
	{
		return GetAppVersion();
	}

	public static PTVersionNumber GetCurrentVersionNumber()
	{
		return ConvertFromString(GetCurrentVersionNumberStr());
	}

	
	private static string GetAppVersion() 
	{
		return PTSettings.GetInstance().ReleaseVersion;
	}

	/// <summary>
	/// Also true for a parsed string with too few parts, since unparsed fields stay 0.
	/// </summary>
	public bool NotSet()
	{
		bool retFlag = false;

		if( major == 0 && minor == 0 && bugfix == 0 && other == 0)
		{
			retFlag = true;
		}

		return retFlag;
	}

	public bool IsValid()
	{
		bool retValue = false;

		if(major > 0 || minor > 0 || bugfix > 0 || other > 0)
		{
			if( major >= 0 && minor >= 0 && bugfix >= 0 && other >= 0)
				retValue = true;
		}
		return retValue;
	}

	/// <summary>
	/// True when vn1 is newer in major, or in minor under the same major; bugfix and other do not
	/// count.
	/// </summary>
	public static bool IsMajorUpdate( PTVersionNumber vn1, PTVersionNumber vn2 )
	{
		bool retFlag = false;

		if( vn1 > vn2)
		{
			if( vn1.major > vn2.major || (vn1.major == vn2.major && vn1.minor > vn2.minor ) )
			{
				retFlag = true;
			}
		}

		return retFlag;
	}

	/// <summary>
	/// True when vn1 is newer only in bugfix or other.
	/// </summary>
	public static bool IsMinorUpdate( PTVersionNumber vn1, PTVersionNumber vn2 )
	{
		bool retFlag = false;
		
		if( vn1 > vn2)
		{
			if( ! IsMajorUpdate( vn1, vn2 ) )
			{
				if( vn1.bugfix > vn2.bugfix || (vn1.bugfix == vn2.bugfix && vn1.other > vn2.other ) )
				{
					retFlag = true;
				}
			}
		}		
		return retFlag;
	}


	/// <summary>
	/// With no stored string the current version is used, so a fresh install counts as first played
	/// on the current version.
	/// </summary>
	public static PTVersionNumber GetVersionFirstPlayed( string strVersionFirstPlayed )
	{
		// if this is an update grab the version as old we'll do an update

		PTVersionNumber vnFirstPlayed;
		PTVersionNumber vnCurrent = GetCurrentVersionNumber();
		
		if(!string.IsNullOrEmpty(strVersionFirstPlayed))
		{
			vnFirstPlayed = ConvertFromString( strVersionFirstPlayed );
		}
		else
		{
			vnFirstPlayed = vnCurrent;			
		}
		return vnFirstPlayed;
	}


	/// <summary>
	/// A null side is equal only to another null.
	/// </summary>
	public static bool operator == (PTVersionNumber vn1, PTVersionNumber vn2)
	{
		bool retFlag = false;
		
		if( System.Object.ReferenceEquals( vn1, null ) || System.Object.ReferenceEquals( vn2, null ) )
		{
			return System.Object.ReferenceEquals( vn1, vn2 );
		}

		if(		vn1.major == vn2.major
			&&  vn1.minor == vn2.minor
			&&  vn1.bugfix == vn2.bugfix
			&&  vn1.other == vn2.other)
		{
			retFlag = true;
		}

		return retFlag;
	}
	
	public static bool operator != (PTVersionNumber vn1, PTVersionNumber vn2)
	{
		bool retFlag = false;
		
		if( System.Object.ReferenceEquals( vn1, null ) || System.Object.ReferenceEquals( vn2, null ) )
		{
			return !System.Object.ReferenceEquals( vn1, vn2 );
		}

		if(		vn1.major != vn2.major
			||  vn1.minor != vn2.minor
			||  vn1.bugfix != vn2.bugfix
			||  vn1.other != vn2.other)
		{
			retFlag = true;
		}
		
		return retFlag;
	}

	// less than
	// test for lesser major, then lesser minor, then lesser bugfix then lesser other
	public static bool operator < (PTVersionNumber vn1, PTVersionNumber vn2)
	{
		// first check if major of vn1 is less than vn2 
		if(CheckValue( vn1.major, vn2.major ) == -1 )
		{
			return true;
		}
		
		// then check if major of vn1 is equal to vn2
		if(CheckValue( vn1.major, vn2.major ) == 0 )
		{
			// check if minor of vn1 is less than vn2
			if( CheckValue( vn1.minor, vn2.minor ) == -1 )
			{					
				return true;
			}
			
			if( CheckValue( vn1.minor, vn2.minor ) == 0 )
			{
				// now check bugfix
				if( CheckValue( vn1.bugfix, vn2.bugfix ) == -1 )
				{
					return true;
				}
				
				if( CheckValue( vn1.bugfix, vn2.bugfix ) == 0 )
				{
					// now check other
					if( CheckValue( vn1.other, vn2.other ) == -1 )
					{
						return true;
					}
				
					// otherwise we are equal and return false
					return false;
				}

				// in this case: vn1.bugfix is greater than vn2.bugfix
				return false;
			}
			
			// in this case: vn1.minor is greater than vn2.minor
			return false;
		}
		
		// in this case: vn1.major is greater than vn2.major
		return false;
	}
	
	// greater than, we essentially replicate from left to right, but we reverse the check for less than
	public static bool operator > (PTVersionNumber vn1, PTVersionNumber vn2)
	{
		// first check if major of vn1 is greater than vn2 
		if(CheckValue( vn1.major, vn2.major ) == 1 )
		{
			return true;
		}
		
		// then check if major of vn1 is equal to vn2
		if(CheckValue( vn1.major, vn2.major ) == 0 )
		{
			// check if minor of vn1 is greater than vn2
			if( CheckValue( vn1.minor, vn2.minor ) == 1 )
			{					
				return true;
			}
			
			if( CheckValue( vn1.minor, vn2.minor ) == 0 )
			{
				// now check bugfix
				if( CheckValue( vn1.bugfix, vn2.bugfix ) == 1 )
				{
					return true;
				}
				
				if( CheckValue( vn1.bugfix, vn2.bugfix ) == 0 )
				{
					// now check other
					if( CheckValue( vn1.other, vn2.other ) == 1 )
					{
						return true;
					}
					
					// otherwise we are equal and return false
					return false;
				}

				// in this case: vn1.bugfix is less than vn2.bugfix
				return false;
			}
			
			// in this case: vn1.minor is less than vn2.minor
			return false;
		}
		
		// in this case: vn1.major is less than vn2.major
		return false;
	}
}
