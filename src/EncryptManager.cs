/*
 * Converts strings to and from Base64 using a repeating XOR with the fixed KEY. The other classes
 * pass decode output to StartCoroutine, CompareTag and animation calls. decode turns Base64 into
 * UTF-8 text and then XORs it. encode XORs first, then converts to UTF-8 and Base64, so each
 * function reverses the other.
 */
using System;
using System.Text;

public class EncryptManager {
	public const string KEY = "ohoCgP";
	private static EncryptManager instance;
	
	public EncryptManager() { }
	/// <summary>
	/// Creates the single shared instance on first use, without locking.
	/// </summary>
	public static EncryptManager getInstance() {
		if (instance==null) {
			instance = new EncryptManager();
		}
		return instance;
	}
	
	public string decode(String text) {
		byte[] decodedBytes = System.Convert.FromBase64String(text);
		string message = Encoding.UTF8.GetString(decodedBytes);
		return xorMessage (message);
	}
	public string encode(String text)
	{
		string encryptedMessage = xorMessage (text);
		byte[] toEncodeAsBytes = Encoding.UTF8.GetBytes(encryptedMessage);
		return System.Convert.ToBase64String(toEncodeAsBytes);
	}
	
	/**
	 * XOR algorithm
	 * @param message -> message to encrypted/decrypted
	 * @param key -> key use to encrypted/decrypted
	 * @return result of encryption/decryption
	 */ 
	private String xorMessage(String message) {
		try {
			if (message == null)
				return null;
			
			char[] keys = KEY.ToCharArray ();
			char[] mesgs = message.ToCharArray ();
			int ml = mesgs.Length;
			int kl = keys.Length;
			char[] newmsgs = new char[ml];
			for (int i = 0; i < ml; i++) {
				// Each character is XORed with the key character at i modulo the key length;
				// because XOR undoes itself, the same routine both encodes and decodes.
				newmsgs [i] = (char)(mesgs [i] ^ keys [i % kl]);
			}
			mesgs = null;
			keys = null;
			return new string (newmsgs);
		} catch (Exception) {
			return null;
		}
	}
}
