namespace Renlenia.Common
{
    /// <summary>
    /// Password hashes of the token checksum, handed on to BCrypt.Net-Next.
    /// </summary>
    public static class BCrypt
    {
        public static string GenerateSalt()
        {
            return global::BCrypt.Net.BCrypt.GenerateSalt();
        }

        public static string HashPassword(string password, string salt)
        {
            return global::BCrypt.Net.BCrypt.HashPassword(password, salt);
        }

        public static bool CheckPassword(string password, string hash)
        {
            return global::BCrypt.Net.BCrypt.Verify(password, hash);
        }
    }
}
