/*
 * A test screen for EncryptManage. It draws a key field and the current text, and it has two
 * buttons that replace the text with the result of EncryptManage.EncryptDES or
 * EncryptManage.DecryptDES under the key typed so far. Because each press overwrites str, pressing
 * Encrypt twice feeds the first result back into EncryptDES. Getting the earlier text back takes
 * one Decrypt per Encrypt with the same key. Nothing here saves the text.
 */
using UnityEngine;

public class jiamiTest : MonoBehaviour {

	/// <summary>
	/// The value starts in the key field and is replaced by whatever the user types, because OnGUI
	/// stores the return value of TextField.
	/// </summary>
	private string key = "YOUR_DES_KEY";
	
	/// <summary>
	/// The starting text shown in the label and used as the first input for either button; each
	/// button press replaces it.
	/// </summary>
	private string str = "q5m05xwxr1c1G2LCEKRnQH1qAGcfDcBdOio5VifiHF1UYyhmOsLtdrnc50PHpsTph0pWTS5YhEo7CTsrpqxfgIBYByUenNEVUn+ehs8PFmnKywV974SKwDFp4cVlzcuvlxg3pXqu6vkkNER3D3ZfvFuPOEwLjr5CGt18PNPqm6oeWT1m2iFLK1KjteO5ovBrQnqa76lixQMouE3BTXZtJ1/VpDA8ljwJxHVI4X/buctAksgwhBJwCg0MYqQgrNhxmYbfeV/+UXFIgG9RBbibUIyB+xdADnkqCqZ5+RfbLwzs32WwI/U+5hYR5QUF+vk/Q2ztmcM/FnTHqPHIgl/brMFLsH4lZnpXdoC6OhLCghnel6uDJERDCOavVZoi3KOXk4kkEkWgtZ7ogOO6tnZJDERJDYJrmT7bXUYaNtRmaNbbv+br/QMpt5eJZZ8ExhSxrK/SqIk4GsFhccks7CeZOSa711l5hTJMBUK9q3dUn9W7u/E9xNv9CvKG40Llf4BJKmi1vTQej3a4JBPhDPddUDZEM3bHchcjenumhb/v7tglVvqgxrvQXlxdaJQCH1w/2Ykq8Zvwcl09M5473fRzu6AkRF2kVuhysjBWeeQvXDpLG4CvayC29IzdXP7I6py9PHBWEzF7F2PosLdL5DcSCRxgpGFWA4K7OD9d6ZFRHehIizCAmq4CbtNGlTztvj6QfmmqBSbixvAuHpDywtW1c5gS9q4DIoslsiCJj3T6DaKZy0r80EAPea/X0MFoappkBmAPIvCr6TUO260zsUNMFSVDjMjD4TK2nmgdLbYYmAK3XP+fXh3MaRp33wukE5p2B2T0g43djlXsJ6UsLFl00W5555pj7+0GwLmfS2kSZhbnD/0A83zjDWVOvYbvMLht1JdXTIMpk9lqj0y2TPh4fj8Orcwe+6lPXWNNy+9/tJIpAu5f4vafVgU8j+esJnCCUVJ1Rc4yGz2kvAjwNh5H+bbxfg9BXFObCekH09pO/iqcfkscoKjMoOhFD5GAjyRABnM/7S85HjeeYjdkcFFFnLu/0q7+G40rpeHh7/rX/+xKGkz6RdLoopul090hSshRwYXsW+qBFB2w3ykgFTL6IP7VLmqfSgvjeXjiu6ELE+cjDVZy7IphRRD/e/V4vUuZ7JbV0ATskPcJNEGz9pBzluO1xQXK/l1Gdh1L3e2k4h0GmdFqZyn0PyNE3XoWkH02CZrSGo/USGgaCqKAemMhsb7XbuL08UDM58HXuwHHYDHko+h4s5FwgB5n/IeDu5T/NhfpzUa0fDpiYX89gqkNj1JoMQ2Dk3rV507AvKvE9eWREv2/75J7G4in6wEKJeC+2zihU+wrezalj1OOELzEsmyePrvDMQxPqps/Tq9WWs4R6GhUESmRG9M18/HWNnL010l9gCX+DUdsZLNCfcweW0OVgViou9EJ9zA5fFkElaI3PWCAWq+egGcPxKet/vrPinVye8p8sv2WRWQRJuSHOqNfBkBU8h565b4ksQyt2Jo+xBMCiQy4aaBSAi8fAyTu+i2fOZ+7iJK0k895TN5sdmp0pPaX0qw6mtUlwYZ7KhjXZLt/ILmV0AAzyMLEsVXNAWbq5oikPyESqiOdhzVWG+OKyE4rpayHvCcK3eLYZjJS80xR/YlXXv9lWHCmzeeHJ8YZVPnArGOayXFW5FFv8Xt5z/eUabX7H5RXheBZKP1d2n0t9ecrDltNvccFXA9/TjBteqxkjgqNN5+nJ6HUkPQJF+0SI0+bJk4ZXefSnUt1JzaZLyGZGu1BS2xyOTZ7yz9qALO9DCnPWrM3czkPFrO+eWEXA2a08/PpRQJY/KVvpW1KDKvOy0xAiblN4hHPjsfTjPpVyXNA/j54XuhkZWGPP0awz4hSso5RYMlRXTpd0UMZZTxfeonM7mon+sauExwciquPavWPhsn1Lh4VuAGpnsZyTFEpUCCSH0WcECpJDwBXWRdK13Xy7TY6Zbg3gpZecOWgdeSYwd9Ya0+Hh6IEZAfHyj+3f2eQn75ZGVVChtNUnhnTsyx/Uve9GN/k9FzcqmTc98Fj6jEycflbHPNHlLwMRXvM9lZSY+Jf3mMaKBbnpR6zbTbGeQFTKNy5IBQfv69wdQjPW50sTPlhr7V8A6XLUvSqXPtJnIDV6B3MB1qc9wiewj+4B+TtVTlU2Mq7dhIOxTcqTOcVC1GxytRdpVDx8LmnQcQINN4lmeCqMQixtWq437A94KLmRO5BuoRficzTyTNTi+v9XecHTo5dqMhZIYI8ioLupOgnc2bmbYOpfxSnKQlEI2DwYKrWm0a6n2T/2rfd4j5RM2HX6AsA1JOQNsnhqf70knbF8v8ytTATZ3WmYSTUGgD3T/jIqbI1GGLIZ1b9pSJDm1weK1Hln2NjzNIHRlahWJbLFshBiLrp+mOhVnKCtnTuChMgrVyaWz9F1Z8FV7x5iPaJqO/b2n5oGrpzH4x8tx2SAyY/3HWCyi1gKwt3HDifQE2vTkjF25EmMn3o7ohIM9+pr1LJtAYpz3ABHSqrxvKejbwkEUSDbdMcwQkvZHXFVzaJ82NF9zRaxV1HXZd1eosAPkejqLSOiCgzBzJ5WmnTrtZETLpKTIolxr1HX2HLZ7G4lxc9ysvXCymOdgPGrrHPnnUVpv61XEDu7C0XqVNeItkAJGudD5wFbCvw3MHX/3kMmWPwvqLNFB0+fOkvdJDD/Uynysmt5Q9xyE5wdwdxNr8uCnuYpmZ6lgn8htB+LS0TNSSlFpAu0FTauwf88qXP0cW4RNnbzei/DcuXsrJnusIYtZC8JVhbVlJfmJ/ZYMOApy+e3nKV0uE0qFhuY3Xk1Mtf6JyFrgyDs1x2ZaZEEMJE5DRnfGOsPzkwlyR9sSaYQwf4M11z8TWY20zjS3XvmHxNYi0nPv47m8KTA+VSH0+Tu96/dLnCqrxMxJql4gyYXCLoBw6oxH/S3U/fZcem8JtMI7zuMu6BBzUwKuVvGY4LJsUnYXj1n+mRjqCA45guuN0vVeRPXXplMtN0A1iv9PG2stDNNXSxsklCaH5OCj3Qec6SBobJ90pzEQTWYGdDvQ2oLQDkZtcdw5HGY6u0n//Hw4ehD3j3WY5H78kBQD7FyynAjHSukDtqo3HyjC/9ifpU49MDTHeLcccNEtC8KhIEOeHD+oYPYHQkt9wWjaPSFHq/vwS6WeoiABUq7+poeDHjnNISU9vCOPSCjw4kqKP8Uv8vJq2pZTPBYWT0S8nxoZIK+NGkTqxV6BP91je3zEhj3Fsd3a69wxW8l+j67cG0E17v4spe8UusuEUasq/LwkSsx2aE8AITDsDV62weDWyi6YHVJVSZFu8mvNb7Ogv2bn4oIkf+hGHINlfPTwatHgdQy6uAGwU6LxyDxsusVz5u46DDvuZSyt0en1+HQiFtIf0ZV0GO+XWwtLLU9XI0UnbauZSZXZXLiAk0SLc6OLJvovWKS6uoZX1xl3N+aapNnlXSL/QBVsrh+t6ebWv3khtpi0Mk9GSO31tTqzSbPpy44tShiIQfSTUODikDhcPgejGh/ELgRqeZWp53HCqUwnxc9mJOeolooDMTyRblFWcFTpDxyA4lu7NeXl2UdLvWTT73W9EyynzOLuuwvx+QWgnj+lUnE/G6wX8U82ZGj2TWjlNB5xt7oLWqwCoSdlUwr7PYnlRzBXxDzuHFc8IjllszssOMVdW2a+qdvXk5z2iopvwzeGHXFqrRwzLIkYIXgh72ist+Ph2o/49lOXrYDdyr+tvcQiZ5Tw/eeJdzbMCBHVTChkqVKZ4rIpLX2fdUzWJe8NCSelxevAhuuuB3f9Jct+XZHA6rT3yzT+ib";
	
	
	/// <summary>
	/// OnGUI can run several times per frame, once for each GUI event. The field and labels are
	/// drawn on every call, while a button returns true only for the event in which its click
	/// finishes.
	/// </summary>
	void OnGUI()
	{
		GUILayout.Label("Key");
		// The field sits at fixed coordinates just below the layout label and does not take part
		// in GUILayout placement.
		key = GUI.TextField(new Rect(0, 20, 200, 50), key);
		// A 1000 by 300 pixel label; text that does not fit is cut off on screen but kept whole in
		// str.
		GUI.Label(new Rect(0,100,1000,300),str);
		
		
		if(GUI.Button(new Rect(0,450,100,50),"EncryptDES"))
		{
			DebugScript.debug("EncryptDES");
			// The result of EncryptDES replaces str, so the label shows it at the next repaint.
			str = EncryptManage.EncryptDES(str,key);
		}
		
		if(GUI.Button(new Rect(0,500,100,50),"DecryptDES"))
		{
			DebugScript.debug("DecryptDES");
			// DecryptDES is given the text currently shown together with the current key.
			str = EncryptManage.DecryptDES(str,key);
		}
	}
}
