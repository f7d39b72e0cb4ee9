/*
 * Static helpers for progression and server messaging: experience and leadership thresholds, gem
 * costs, chapter rewards, army levels, an MD5-keyed XOR scheme for strings, a bit-swapping integer
 * transform and UI text helpers. The progress methods divide the distance from the previous
 * threshold by the width of the current band, so they rely on GetMaxEXP, GetMaxLeadership or the
 * army cube curve. PassportEncrypt and PassportDecrypt are inverses: both pass through
 * PassportKey, whose XOR undoes itself.
 */
using System;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;


public class Utils
{
    /// <summary>
	/// cn_1  n-1-1   n-1-2
	/// cn_2  n-2-1   n-2-2
    /// </summary>
	public static string GetBuildingLangCode(string buildCode)
    {
        // Returns the text before the first hyphen, so n-1-2 gives n. Codes without a hyphen come
        // back whole.
        if (buildCode.Contains("-"))
        {
            string[] split = buildCode.Split('-');
            return split[0];
        }
        
        return buildCode;   
    }

	public static string CreatePassword(int length)
    {
      return "CHANGE_ME_PASSWORD";
    }

    public static int GetMaxEXP(int level)
    {
		// Cumulative experience to finish a level. The multiplier steps up every ten levels, and
		// the first factor becomes level+3 from 20 on. For example, level 3 gives 5*4*40 = 800,
		// and level 25 gives 28*26*70 = 50960.
		if(level <= 0)
			return 0;
		else if(level < 5)
        {
			return (level+2)*(level+1)*40;
		}
        else if(level < 10)
        {
			return (level+2)*(level+1)*50;
		}
        else if(level < 20)
        {
			return (level+2)*(level+1)*60;
		}
        else if(level < 30)
        {
			return (level+3)*(level+1)*70;
		}
        else if(level < 40)
        {
			return (level+3)*(level+1)*80;
		}
        else if(level < 50)
        {
			return (level+3)*(level+1)*100;
		}
		else if(level < 60)
        {
			return (level+3)*(level+1)*120;
		}
        else if(level < 70)
        {
			return (level+3)*(level+1)*150;
		}
        else if(level < 80)
        {
			return (level+3)*(level+1)*180;
		}
        else if(level < 90)
        {
			return (level+3)*(level+1)*240;
		}
          
        return (level+3)*(level+1)*300;
    }

    public static int GetMaxLeadership(int medal)
    {
		if(medal <= 0)
			return 0;

		// For example, medal 2 gives 4*3*3*8 = 288.
		return (medal+2)*(medal+1)*(medal+1)*8;          
    }

    public static int GetSpeedUpGems(float minLeft)
    {
		// Negative time counts as zero, so it costs the minimum of 8.
		if(minLeft < 0)
			minLeft = 0;
		if(minLeft<1)
			return 8;
		else if(minLeft<2)
			return 12;
		else if(minLeft<3)
			return 16;
		else if(minLeft<5)
			return 18;
		else if(minLeft<10)
			return Mathf.RoundToInt(15 + minLeft*0.6f);
		else if(minLeft<20)
			return Mathf.RoundToInt(18 + minLeft*0.6f);
		else if(minLeft<30)
			return Mathf.RoundToInt(20 + minLeft*0.6f);
		else if(minLeft<60)
			return Mathf.RoundToInt(24 + minLeft*0.6f);
		else if(minLeft<120)
			return Mathf.RoundToInt(30 + minLeft*0.5f);
		else if(minLeft<360)
			return Mathf.RoundToInt(40 + minLeft*0.4f);	
		else
			return Mathf.RoundToInt(60 + minLeft*0.3f);				
    }

    public static int GetChapterLevelWinExp(string chapterCode,int level,bool[] ifComplete)
    {
        int exp = 0;
        // An unknown chapter code leaves exp at 0, so only the level-0 bonus can apply.
        if (chapterCode == "CHAPTER1")
        {
			exp += 25 * level + 80;
        }
        else if (chapterCode == "CHAPTER2")
        {
			exp += 30 * level + 250;
        }
        else if (chapterCode == "CHAPTER3")
        {
			exp += 40 * level + 450;
        }
        else if (chapterCode == "CHAPTER4")
        {
			exp += 25 * level + 100;
        }
        else if (chapterCode == "CHAPTER5")
        {
			exp += 35 * level + 300;
        }
        else if (chapterCode == "CHAPTER6")
        {
			exp += 45 * level + 500;
        }
		
		// Each true flag adds 25 percent of the pre-bonus amount. For example, CHAPTER1 level 4
		// gives 180, and two flags raise it to 270.
		int baseExp = exp;
		if(ifComplete!=null)
		{
			for(int i=0;i<ifComplete.Length;i++)
			{
				if(ifComplete[i])
				{
					exp +=Mathf.RoundToInt(baseExp*0.25f);
				}
			}
		}
		
		// The flat level-0 bonus is added after the flag bonuses, so it is not scaled by them.
		if(level == 0)
		{
			exp += 100;
		}
		
		return exp;
    }
    
    public static int GetChapterLevelWinGold(string chapterCode,int level,bool[] ifComplete)
    {
		int gold = 0;
		if (chapterCode == "CHAPTER1")
		{
			gold += 3 * level + 10;
		}
		else if (chapterCode == "CHAPTER2")
		{
			gold += 4 * level + 15;
		}
		else if (chapterCode == "CHAPTER3")
		{
			gold += 5 * level + 15;
		}
		else if (chapterCode == "CHAPTER4")
		{
			gold += 4 * level + 15;
		}
		else if (chapterCode == "CHAPTER5")
		{
			gold += 5 * level + 15;
		}
		else if (chapterCode == "CHAPTER6")
		{
			gold += 6 * level + 15;
		}
		
		// Each true flag adds 12 percent of the base amount. For example, CHAPTER1 level 5 gives
		// 25, and two flags add 3 each.
		int baseGold = gold;
		if(ifComplete!=null)
		{
			for(int i=0;i<ifComplete.Length;i++)
			{
				if(ifComplete[i])
				{
					gold +=Mathf.RoundToInt(baseGold*0.12f);
				}
			}
		}

		return gold; 
    }
    
    public static int GetChapterLevelWinPetrol(string chapterCode,int level)
    {
		int petrol = 0;
        if (chapterCode == "CHAPTER1")
        {
			petrol += 8 * level + 12;
		}
        else if (chapterCode == "CHAPTER2")
        {
			petrol += 10 * level + 18;
		}
        else if (chapterCode == "CHAPTER3")
        {
			petrol += 12 * level + 20;
		}
        else if (chapterCode == "CHAPTER4")
        {
			petrol += 8 * level + 16;
		}
        else if (chapterCode == "CHAPTER5")
        {
			petrol += 10 * level + 20;
		}
        else if (chapterCode == "CHAPTER6")
        {
			petrol += 12 * level + 24;             
		}     
        
        // The whole amount is multiplied by 5, so CHAPTER1 level 1 gives (8+12)*5 = 100.
        return petrol*5; 
    }

    public static int GetVSWinLeadership(int playerMedal,int enermyMedal)
    {
        // The base and the per-medal weight depend on the player's medal. For example, a player
        // medal of 2 against an enemy medal of 4 gives 18+6+12 = 36.
        if (playerMedal < 3)
        {
            return 18 + playerMedal * 3 + enermyMedal * 3;
        }
        else if(playerMedal < 5)
        {
            return 20 + playerMedal * 2 + enermyMedal * 2;
        }
        else if(playerMedal < 8)
        {
            return 22+ playerMedal + enermyMedal;
        }
        else 
        {
            return 20+ playerMedal + enermyMedal;
        }
    }

    public static int GetKillEnermyExp()
    {
		int killedValue = 0;
		foreach(string armyCode in GameController.Game.armyKilled.Keys)
		{
			Price price = GameController.Data.GetArmyTemplate(armyCode).buyPrice;
			// Each kill is valued at petrol plus 50 per gold of the army's buy price, multiplied
			// by the count killed.
			killedValue += (price.Petrol + price.Gold * 50) * GameController.Game.armyKilled[armyCode];
		}
		
		return Mathf.RoundToInt(killedValue*0.02f);
    }

    public static float GetExpProgress(int level, int exp)
    {
		// Level 3 with 600 exp: min is 480 and max is 800, so progress is 120/320 = 0.375.
		int min = GetMaxEXP(level - 1);
		int max = GetMaxEXP(level);
		return (float)(exp - min) / (max - min);
    }

    public static float GetMedalProgress(int medal, int leadership)
    {
		int min = GetMaxLeadership(medal - 1);
		int max = GetMaxLeadership(medal);
		return (float)(leadership - min) / (max - min);
    }

    public static int GetArmyLevelByExp(int exp)
    {
		int curLevel = 1;
		// Advances while exp reaches level^3*20+10, up to Constant.MAX_ARMY_LEVEL. For example,
		// exp 200 passes 30 and 170 but not 550, giving level 3.
		for(int i=1;i<Constant.MAX_ARMY_LEVEL;i++){
			if(exp<curLevel*curLevel*curLevel*20+10)
				break;
			curLevel++;
		}
		return curLevel;
    }

    public static int GetArmyUpgradeExp(string _armyName,int _level)
    {
		// Uses the same threshold formula that GetArmyLevelByExp compares against.
		return _level*_level*_level*20+10;
    }
    
    public static float GetArmyExpProgress(int level,int exp)
    {
		// Zero exp returns 0 before any band is computed.
		if(exp == 0)
			return 0;
		int max = level*level*level*20+10;
		level --;
		// Level 2 with 100 exp: max is 170 and min is 30, so progress is 70/140 = 0.5.
		int min = level*level*level*20 + 10;
		return (float)(exp - min)/(float)(max - min);
    }

    #region Md5
    public static string Md5Sum(String strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        string hashString = "";
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, giving 32 characters in all.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

	public static byte[] StrToByteAry(String str)
	{
		return System.Text.Encoding.UTF8.GetBytes(str);
	}

	public static byte Xor(byte a, byte b)
	{
		// The XOR of two bytes always fits in a byte, so ToByte cannot overflow.
		return Convert.ToByte(a^b);
	}

	public static String PassportEncrypt(String txt, String key)
	{
		byte[] ckey = new byte[1];
		RNGCryptoServiceProvider rg = new RNGCryptoServiceProvider();
        rg.GetBytes(ckey);
        
		int ckeyRd = Convert.ToInt32(ckey[0]);
		  
		// One random byte from 0 to 255 is written as decimal and hashed, which gives a
		// 32-character key for this message.
		String cryKey  = Md5Sum(ckeyRd.ToString());
        
        byte[] txtB = StrToByteAry(txt);
        byte[] keyB = StrToByteAry(cryKey);
        
		int ix=0,iy=0;
		byte[] outputArr = new byte[2*txtB.Length];
		for(int i = 0; i < txtB.Length; ++i)
		{
			// The key index wraps after the last key byte.
			iy = iy==keyB.Length ? 0 : iy;
			outputArr[ix++] = keyB[iy];
			// Output alternates a key byte with the text byte XORed by it, so it is twice the
			// text's length.
			outputArr[ix++] = Xor(txtB[i],keyB[iy++]);
		}
		
		// The pairs are XORed again with the hashed shared key and then Base64-encoded.
		return Convert.ToBase64String(PassportKey(outputArr, key));
	}

	public static String PassportDecrypt(String txt, String key)
	{		
		try{	
			// to byte
			byte[] btxt = System.Convert.FromBase64String(txt);
			
			// passport key 
			byte[] ptxt = PassportKey(btxt, key);
			
			// decrypt
			byte[] outputArr = new byte[ptxt.Length];
			int x = 0;
			for(int i = 0; i < ptxt.Length; ++i)
			{
				// Reads bytes in pairs. XORing the key byte with the masked byte recovers the text
				// byte, and ++i steps over the pair's second byte.
				outputArr[x] = Xor(ptxt[i],ptxt[++i]);
				++x;
			}
			
			string cryKey = System.Text.Encoding.UTF8.GetString(outputArr);
			// outputArr is twice the needed length, so its unused tail decodes to NUL characters,
			// which are removed here.
			if(cryKey.Contains(Convert.ToChar(0).ToString()))
			{
				cryKey = cryKey.Replace(Convert.ToChar(0).ToString(),string.Empty);
			}
			
			return cryKey;
		}
		catch(System.FormatException)
		{
			// Malformed Base64 is logged and reported as the fixed string ErrorInServer instead of
			// being thrown.
			Debug.LogError("Decrtpt message from server Error! "+txt);
			return "ErrorInServer";
		}
	}

	public static byte[] PassportKey(byte[] btxt, String key)
	{
		// XORs with the MD5 hex of key, cycling through its 32 bytes. Applying it twice restores
		// the input.
		key = Md5Sum(key);
		byte[] keyB = StrToByteAry(key);
		
		int iy = 0;
		byte[] outputArr = new byte[btxt.Length];
		for(int i = 0; i < btxt.Length; ++i)
		{
			iy = iy==keyB.Length ? 0 : iy;
			outputArr[i] = Xor(btxt[i], keyB[iy++]);
		}
		
		return outputArr;
	}
    #endregion

    #region Security
    public static int encode(int a)
    {

        // Inverts all bits, then swaps bit i with bit 25-i for i from 0 to 9, mirroring bits 0-9
        // onto bits 16-25. For example, -2 inverts to 1, and the swap turns that into 33554432.
        a = ~a;
        int sizeOfInt32 = 32;
        int i = 0;
        int k = sizeOfInt32 - 7;
        bool bitA, bitB;
        int test = 10;
        for (i = 0; i < test; i++)
        {
            bitA = true; bitB = true;
            // bitA and bitB hold inverted bits, but only their inequality is used, and that
            // matches the raw bits.
            if ((a & (1 << i)) != 0)
                bitA = false;
            if ((a & (1 << k)) != 0)
                bitB = false;
            if (bitA != bitB)
            {
                // Flipping two bits that differ swaps them.
                a ^= (1 << i);
                a ^= (1 << k);
            }
            k--;
        }
        return a;
    }

    public static int decode(int a)
    {
        // Inversion and these swaps each undo themselves and do not interfere with each other, so
        // encode(encode(a)) equals a.
        return encode(a);
    }
    #endregion
    
    #region UIHelp
    public static void SetPositionZ(RectTransform rect,float z)
    {
		// anchoredPosition3D returns a copy, so the copy is edited and assigned back.
		Vector3 pos = rect.anchoredPosition3D;
		pos.z = z;
		rect.anchoredPosition3D = pos;
    }
    
    public static string GetColorString(string content,string color)
    {
        // Builds a rich-text tag; for example, ("5", "red") gives <color=red>5</color>.
        return string.Format("<color={0}>{1}</color>",color,content);
    }
    
    #endregion
}
