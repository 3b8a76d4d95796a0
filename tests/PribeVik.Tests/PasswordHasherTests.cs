/*
 * Each test checks that a stored hash verifies only its own password, and that a malformed or
 * short stored hash gives false instead of throwing.
 */
using PribeVik.Identity;

namespace PribeVik.Tests;

public class PasswordHasherTests
{
    private readonly IPasswordHasher _hasher = TestHost.Scope().Get<IPasswordHasher>();

    [Fact]
    public void A_hash_verifies_its_password_and_not_another()
    {
        var hash = _hasher.HashPassword("correct horse");

        Assert.True(_hasher.VerifyPassword(hash, "correct horse"));
        Assert.False(_hasher.VerifyPassword(hash, "correct horsE"));
        // Two hashes of the same password differ, so equality of hashes cannot be used to check a
        // password; only VerifyPassword can.
        Assert.NotEqual(hash, _hasher.HashPassword("correct horse"));
    }

    [Fact]
    public void A_malformed_or_short_stored_hash_gives_false_and_an_empty_password_throws()
    {
        Assert.False(_hasher.VerifyPassword("not base64 !!", "pw"));
        // This is valid base64 that decodes to fewer bytes than a hash needs, so the length check,
        // not the parsing, must reject it.
        Assert.False(_hasher.VerifyPassword(Convert.ToBase64String(new byte[20]), "pw"));
        Assert.False(_hasher.VerifyPassword("", "pw"));
        // An empty password counts as missing and throws ArgumentNullException rather than being
        // hashed.
        Assert.Throws<ArgumentNullException>(() => _hasher.HashPassword(""));
    }
}
