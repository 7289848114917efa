namespace CalreRio.GettHit.ResourceModel.UserAuth
{
    /// <summary>
    /// The sign-in service's token answer, handed to TokenAuthStateProvider.SetTokenAsync.
    /// </summary>
    public class AuthTokenResourceModel
    {
    }

    /// <summary>
    /// The signed-in user's details, read from the claims of the stored token.
    /// </summary>
    public class UserDetailsResourceModel
    {
        public string UserId { get; set; } = null!;
        public string UserName { get; set; } = null!;
        public string EmailAddress { get; set; } = null!;
        public string Expiration { get; set; } = null!;
        public string Jti { get; set; } = null!;
        public List<string> Roles { get; set; } = new List<string>();
    }
}
