namespace EQ.Data
{
    /// <summary>
    /// The credentials a user logs in to the results API with
    /// </summary>
    public class UserLogin
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
