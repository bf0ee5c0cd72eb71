/// This is a class to Encrypt and Decrypt a given string using the
/// Symmetric TripleDes algorithm.
/// This class makes use of methods available in the namespace
/// System.Security.Cryptography 
using System;
using System.Security.Cryptography;
using System.Text;

// <summary>
/// Interfaces with the encryption methods available in the CryptoAPI framework
/// like MD5 Hashing and TripleDes symmetric encryption/decryption algorithms.  
/// </summary>
namespace HiddenKey {
public class cHKey 
{
	//The secret key to be given as input this is used by the encryption/Decryption
	// routines to encrypt/Decrpt the data	
	private string key;

	// <summary>
	// The constructor for the class that accepts the Secret key as the params
	// <param name ="sKey">the secret key</param>
	// </summary>
	public cHKey(string sKey)  
	{
		key=sKey;
	}
	
	// <summary>
	// The constructor for the class without the secret key this sets the 
	// secret key to blank
	// </summary>
	public cHKey() 
	{
		key="";
	}
	// <summary>
	// This method Encrypts the string accepted as params and returns 
	// the encrypted string
	// <param name="data">the data to be encrypted</param>
	// </summary>
	public string Encrypt(string data) 
	{
		byte[] resultArray;
		byte[] TDESKey;
		
		//convert the Input string to bytes
		byte[] dataBytes = Encoding.UTF8.GetBytes(data);

		//Instantiate the MD5 CryptoService Provider
		MD5CryptoServiceProvider MD5Provider =new MD5CryptoServiceProvider();
		
		//Get the bytes of the Secret Key
		TDESKey=MD5Provider.ComputeHash(Encoding.UTF8.GetBytes(key));
		
		//Clear the object of the MD5 provider
		MD5Provider.Clear();
		
		//Instantiate the Triple DES CryptoService Provider
		TripleDESCryptoServiceProvider serviceProvider =new TripleDESCryptoServiceProvider();
		
		//Set the Secret Key of the Triple DExS CryptoService Provider
		serviceProvider.Key=TDESKey;
		
		//Set the mode of the Triple DES cryptoservice provider
		serviceProvider.Mode=CipherMode.ECB;
		
		//Set the padding mode for the TripleDeS CryptoServiceProvider
		serviceProvider.Padding=PaddingMode.PKCS7;
		
		//Create the encryptor
		ICryptoTransform cTransform=serviceProvider.CreateEncryptor();
		
		//Perform the Final transformation on the data
		resultArray=cTransform.TransformFinalBlock(dataBytes,0,dataBytes.Length);
		
		//clear the Crypto Provider Object
		serviceProvider.Clear();
		
		//convert the result to a string and return it
		return Convert.ToBase64String(resultArray,0,resultArray.Length);
	}
	// <summary>
	// Method to Decrypt a given set of encrypted value(string)
	// <param name="data">The encrypted value to be decrypted</param>
	// </summary>
	public string Decrypt(string data)
	{
		byte[] resultArray;
		byte[] TDESKey;
		
		//convert the Input string to bytes
		byte[] dataBytes=Convert.FromBase64String(data);
		
		//Instantiate the MD5 CryptoService Provider
		MD5CryptoServiceProvider MD5Provider=new MD5CryptoServiceProvider();
		
		//Get the bytes of the secret key
		TDESKey=MD5Provider.ComputeHash(Encoding.UTF8.GetBytes(key));
		
		//clear the contents of the MD5 Crypto Service provider
		MD5Provider.Clear();
		
		//Instantiate the TripleDes CryptoProvider
		TripleDESCryptoServiceProvider cryptoProvider=new TripleDESCryptoServiceProvider();
		cryptoProvider.Key=TDESKey;
		cryptoProvider.Mode=CipherMode.ECB;
		cryptoProvider.Padding=PaddingMode.PKCS7;
		
		//Insantiate the TransformFinalBlock method
		ICryptoTransform cTransform=cryptoProvider.CreateDecryptor();
		
		//Decrypt the data
		resultArray=cTransform.TransformFinalBlock(dataBytes,0,dataBytes.Length);
		
		//Clear the provider object
		cryptoProvider.Clear();
		
		//convert the bytes back to string and return it
		return Encoding.UTF8.GetString(resultArray);
	}
}
}
