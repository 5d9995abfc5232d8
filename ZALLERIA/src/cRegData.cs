using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using sybeTo.Converter;

namespace ZALLERIA {
  /// <summary>
  /// Class for deserialisation of reg info
  /// </summary>
  public class RegData {
    string name;
    string street;
    string zipCode;
    string city;
    string eMail;
    string dateExpire;
    string lizenseType;
    string lizenseCount;
    string regCode;
    bool activated;

    /// <summary>
    /// Object for initial or later decryption of xml reg data file
    /// </summary>
    public RegData() { }
    
    /// <summary>
    /// Name for registration
    /// </summary>
    public string Name {
      get {
        return name;
      }
      set {
        name = value;
      }
    }

    /// <summary>
    /// Street for registration
    /// </summary>
    public string Street {
      get {
        return street;
      }
      set {
        street = value;
      }
    }

    /// <summary>
    /// Zipcode for registration
    /// </summary>
    public string Zipcode {
      get {
        return zipCode;
      }
      set {
        zipCode = value;
      }
    }

    /// <summary>
    /// City for registration
    /// </summary>
    public string City {
      get {
        return city;
      }
      set {
        city = value;
      }
    }

    /// <summary>
    /// E-mail for registration
    /// </summary>
    public string EMail
    {
      get
      {
        return eMail;
      }
      set
      {
        eMail = value;
      }
    }

    /// <summary>
    /// Expire date for license
    /// </summary>
    public string DateExpire {
      get {
        return dateExpire;
      }
      set {
        dateExpire = value;
      }
    }

    /// <summary>
    /// License Type
    /// </summary>
    public string LizenseType {
      get {
        return lizenseType;
      }
      set {
        lizenseType = value;
      }
    }

    /// <summary>
    /// License Count
    /// </summary>
    public string LizenseCount {
      get {
        return lizenseCount;
      }
      set {
        lizenseCount = value;
      }
    }

    /// <summary>
    /// The registration code
    /// </summary>
    public string RegCode {
      get {
        return regCode;
      }
      set {
        regCode = value;
      }
    }

    /// <summary>
    /// If registration was successful
    /// </summary>
    public bool Activated {
      get {
        return activated;
      }
      set {
        activated = value;
      }
    }

  }

  /// <summary>
  /// Class for serialization of registration xml data file
  /// </summary>
  [System.Xml.Serialization.XmlRoot("RegInformation")]
  public class MyRegSet {
    [System.Xml.Serialization.XmlArray("Data")]

    private RegData regDataList;
    
    public RegData RegDataList {
      set {
        regDataList = value;
      }
      get {
        return regDataList;
      }
    }

    /// <summary>
    /// Initializer for RegSet
    /// </summary>
    /// <param name="sRegFile">Full path to file as XML</param>
    public static MyRegSet ReadFile(string sRegFile) {
      try {
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(MyRegSet));
        TextReader reader = new StreamReader(sRegFile);

        MyRegSet lReg = (MyRegSet)serializer.Deserialize(reader);
        reader.Close();
        return lReg;
      } catch (System.Exception ex) {
        MyTools.HandleException("Fehler beim Einlesen der Registrierungsdatei: " + sRegFile, ex);
      }
      // Reached only after a read or deserialization failure has been reported, so callers must
      // handle null.
      return null;
    }
  }

  /// <summary>
  /// Encryption class for registration code
  /// </summary>
  public class rswencryption {
    private static string m_Crypto = "<encryption-key>";
    /// <summary>
    /// Public object to store decrypted/encrypted data
    /// </summary>
    public MyRegSet myRegSet;
    /// <summary>
    /// Initialize xml file in own structure
    /// </summary>
    /// <param name="sRegFile"></param>
    public RegData LoadRegFile(string sRegFile) {
      // check if exists
      RegData data = new RegData();
      
      // Stays false unless the code check below succeeds. A missing file, a mismatch or an
      // exception all return this empty, non-activated instance.
      data.Activated = false;

      try {
        // Read the file if exists
        if(File.Exists(sRegFile)) {
          // A null result from ReadFile makes the next field access throw, and the catch below
          // then returns the non-activated default.
          myRegSet = MyRegSet.ReadFile(sRegFile);
          // The decrypted fields are joined by "-" in a fixed order: Name, Street, Zipcode, City,
          // EMail, DateExpire, LizenseType, LizenseCount. That gives eight fields and seven
          // separators, e.g. "a-b-c-d-e-f-g-h". Order and separator must match the string the
          // RegCode was made from.
          StringBuilder planData = new StringBuilder();

          // decrypt everything for checkCode
          myRegSet.RegDataList.Name = this.Decrypt(myRegSet.RegDataList.Name);
          planData.Append(myRegSet.RegDataList.Name);
          planData.Append("-");
          myRegSet.RegDataList.Street = this.Decrypt(myRegSet.RegDataList.Street);
          planData.Append(myRegSet.RegDataList.Street);
          planData.Append("-");
          myRegSet.RegDataList.Zipcode = this.Decrypt(myRegSet.RegDataList.Zipcode);
          planData.Append(myRegSet.RegDataList.Zipcode);
          planData.Append("-");
          myRegSet.RegDataList.City = this.Decrypt(myRegSet.RegDataList.City);
          planData.Append(myRegSet.RegDataList.City);
          planData.Append("-");
          myRegSet.RegDataList.EMail = this.Decrypt(myRegSet.RegDataList.EMail);
          planData.Append(myRegSet.RegDataList.EMail);
          planData.Append("-");
          myRegSet.RegDataList.DateExpire = this.Decrypt(myRegSet.RegDataList.DateExpire);
          planData.Append(myRegSet.RegDataList.DateExpire);
          planData.Append("-");
          myRegSet.RegDataList.LizenseType = this.Decrypt(myRegSet.RegDataList.LizenseType);
          planData.Append(myRegSet.RegDataList.LizenseType);
          planData.Append("-");
          myRegSet.RegDataList.LizenseCount = this.Decrypt(myRegSet.RegDataList.LizenseCount);
          planData.Append(myRegSet.RegDataList.LizenseCount);
          
          // check crypto code strings
          if (myRegSet.RegDataList.RegCode == this.Encrypt(planData.ToString())) {
            myRegSet.RegDataList.Activated = true;

            // The returned object is the same instance as myRegSet.RegDataList.
            data = myRegSet.RegDataList;
            
          }
        }  
        return data;
      } catch (System.Exception ex) {
        MyTools.HandleException("Fehler beim Einlesen der Registrierungsdatei: " + sRegFile, ex);
        return data;
      }
    }
    /// <summary>
    /// Encrypt the stream
    /// </summary>
    /// <param name="stream">String for encryption</param>
    private string Encrypt(string stream) {
      // Encrypt and Decrypt must use the same key and provider settings, or the RegCode comparison
      // never matches.
      CryptData keyCrypt = new CryptData(m_Crypto);

      CryptSymmetric aes = new CryptSymmetric(CryptSymmetric.Provider.Rijndael, true);
      
      CryptData encryptionData = new CryptData();
      
      encryptionData = aes.Encrypt(new CryptData(stream), keyCrypt);

      // Hex output so it can be compared directly with the stored RegCode.
      return encryptionData.ToHex();
    }

    /// <summary>
    /// Decrypt the stream
    /// </summary>
    /// <param name="stream">String for decryption</param>
    private string Decrypt(string stream) {
      CryptData keyCrypt = new CryptData(m_Crypto);

      CryptSymmetric aes = new CryptSymmetric(CryptSymmetric.Provider.Rijndael, true);
      // Decryption
      CryptData cryptData = new CryptData();
      cryptData.Hex = stream;
      CryptData decryptionData = new CryptData();
      decryptionData = aes.Decrypt(cryptData, keyCrypt);

      // A field that fails to decrypt becomes "", adding an empty segment to planData.
      if(decryptionData == null ) {
        return "";
      }
      return decryptionData.ToString();
    }
  }
}
