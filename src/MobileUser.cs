/*
 * Represents a mobile player with no loaded profile. Id and names are plain auto-properties
 * changed only through their protected setters. Both avatar getters start loading the same fixed
 * default image the first time they are read while the texture is null, passing RiseChanged to the
 * loader.
 */
using UnityEngine;

public class MobileUser : SocialNetworkUser
{
    private Texture2D _avatarSmall;
    private Texture2D _avatarBig;
    public string uid = string.Empty;

    public MobileUser(SocialAPI api, string userId) : base(api, userId)
    {
        // uid is a separate field; assigning it does not set the UserId property.
        uid = userId;
    }

    public override string UserId { get; protected set; }
    
    public override string FirstName { get; protected set; }
    public override string LastName { get; protected set; }

    public override Texture2D AvatarSmall
    {
        get
        {
            if (_avatarSmall == null)
            {
                AvatarLoader.LoadAvatar("http://avatars.example/default/avatar.jpg", ref _avatarSmall, RiseChanged);
            }
            return _avatarSmall;
        }
    }

    public override Texture2D AvatarBig
    {
        get
        {
            if (_avatarBig == null)
            {
                AvatarLoader.LoadAvatar("http://avatars.example/default/avatar.jpg", ref _avatarBig, RiseChanged);
            }
            return _avatarBig;
        }
    }
}
