/*
 * Round-trips text through cHKey with the same key, and expects decrypting with a different key to
 * throw rather than give text back.
 */
using HiddenKey;
using Xunit;

public class HiddenKeyTests
{
    [Fact]
    public void EncryptThenDecryptWithTheSameKeyGivesTheTextBack()
    {
        string secret = new cHKey("clave").Encrypt("contraseña 123");
        Assert.NotEqual("contraseña 123", secret);
        Assert.Equal("contraseña 123", new cHKey("clave").Decrypt(secret));
        Assert.ThrowsAny<System.Exception>(() => new cHKey("otra").Decrypt(secret));
    }
}
