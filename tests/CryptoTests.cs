/*
 * Round-trip tests for the Comm encryption helpers: DES with an explicit or a default key, RSA
 * with a freshly generated key pair, the hex-based BaseEncrypt pair and an unpadded Base64 pair.
 * The sample text mixes ASCII with non-ASCII characters, so each helper's text encoding is
 * exercised too.
 */
using Comm;
using Xunit;

public class CryptoTests
{
    const string Text = "user=admin&pwd=密码";

    [Fact]
    public void DES_RoundTripsAsUpperCaseHex()
    {
        string withKey = DES.EncryptDES(Text, "k3y");
        string withDefault = DES.EncryptDES(Text);

        // DES output is expected as uppercase hex digits only, and the default key must give a
        // different ciphertext than "k3y".
        Assert.Matches("^[0-9A-F]+$", withKey);
        Assert.NotEqual(withKey, withDefault);
        Assert.Equal(Text, DES.DecryptDES(withKey, "k3y"));
        Assert.Equal(Text, DES.DecryptDES(withDefault));
    }

    [Fact]
    public void RSA_RoundTripsTextLongerThanOneBlock()
    {
        string publicKey, privateKey;
        EncryptHelp.RSAProductionKey(out publicKey, out privateKey);
        // Adding 200 characters makes the input far longer than the sample, and the test expects
        // all of it back from RSADecrypt.
        string text = new string('x', 200) + Text;

        string encrypted = EncryptHelp.RSAEncrypt(publicKey, text);

        Assert.Equal(text, EncryptHelp.RSADecrypt(privateKey, encrypted));
    }

    [Fact]
    public void BaseEncrypt_RoundTripsAndBadInputGivesEmpty()
    {
        Assert.Equal(Text, EncryptHelp.BaseDecrypt(EncryptHelp.BaseEncrypt(Text)));
        // Input BaseDecrypt cannot read gives an empty string instead of an exception.
        Assert.Equal("", EncryptHelp.BaseDecrypt("not hex"));
    }

    [Fact]
    public void Base64_jx_StripsPaddingAndReadsItBack()
    {
        string encoded = EncryptHelp.GetBase64_jx("ab");

        // The bytes of "ab" encode to "YWI=" in Base64. The _jx form drops the trailing '=', and
        // GetBase64ToStr_jx still decodes "YWI" back to "ab".
        Assert.Equal("YWI", encoded);
        Assert.Equal("ab", EncryptHelp.GetBase64ToStr_jx(encoded));
    }
}
