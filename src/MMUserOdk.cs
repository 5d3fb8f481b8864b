using System;
using UnityEngine;

/// <summary>
/// Field names are kept as they are because users.getInfo results are loaded into this object by
/// LoadInto in ParseUserList.
/// </summary>
[Serializable]
public class MMUser : SocialNetworkUser
{
    public int sex;
    public bool isVerified;
    public bool isOnline;
    public bool isFriend;
    public int age;
    public int friendsCount;

    public string uid = string.Empty;
    /// <summary>
    /// This placeholder is what FirstName returns until a loaded first name replaces it.
    /// </summary>
    public string firstName = "Игрок";
    public string lastName = string.Empty;
    /// <summary>
    /// День рождения
    /// </summary>
    public string birthday = string.Empty;
    /// <summary>
    /// Ник
    /// </summary>
    public string nick = string.Empty;
    /// <summary>
    /// uid Имеющиего
    /// </summary>
    public string appInstalled = string.Empty;
    /// <summary>
    /// URL профиля пользователя в Одноклассниках
    /// </summary>
    public string link = string.Empty;
    /// <summary>
    /// Статус
    /// </summary>
    public string statusText = string.Empty;
    /// <summary>
    /// 0 - Обычный или 1 - Имеет VIP
    /// </summary>
    public string vip = string.Empty;
    public string lastVisit = string.Empty;
    public string refererId = string.Empty;
    public string refererType = string.Empty;
    /// <summary>
    /// 0 или 1 - Указывает есть ли у пользователя фотография (вместо стандартной "one-pix" пожалуйста подставьте свою собственную). Используйте pic_*, только если параметр has_pic == 1
    /// </summary>
    public string hasPic = string.Empty;
    /// <summary>
    /// Основное фото пользователя
    /// </summary>
    public string pic = string.Empty;
    /// <summary>
    /// Основное фото пользователя
    /// </summary>
    public string picBig = string.Empty;
    /// <summary>
    /// Основное фото пользователя
    /// </summary>
    public string picSmall = string.Empty;

    /// <summary>
    /// размер: 22px в высоту
    /// </summary>
    public string pic22 = string.Empty;
    /// <summary>
    /// размер: 32px в высоту
    /// </summary>
    public string pic32 = string.Empty;
    /// <summary>
    /// размер: 40px в высоту
    /// </summary>
    public string pic40 = string.Empty;
    /// <summary>
    /// размер: 180px в высоту
    /// </summary>
    public string pic180 = string.Empty;
    /// <summary>
    /// размер: 190px в высоту
    /// </summary>
    public string pic190 = string.Empty;
    /// <summary>
    /// размер: 50px в высоту
    /// </summary>
    public string pic50 = string.Empty;
    /// <summary>
    /// размер: 128px в высоту
    /// </summary>
    public string pic128 = string.Empty;

    public MMUserLocation location;

    public MMUser(SocialAPI api, string userId) : base(api, userId) { }

    /// <summary>
    /// UserId has no backing field of its own. It reads and writes uid, so a uid loaded from a
    /// response is the user's id.
    /// </summary>
    public override string UserId
    {
        get { return uid; }
        protected set { this.uid = value; }
    }

    public override string FirstName
    {
        // Coalescing ensures FirstName never returns null, even if a load writes null into
        // firstName.
        get { return firstName ?? string.Empty; }
        protected set { this.firstName = value; }
    }

    public override string LastName
    {
        get { return lastName ?? string.Empty; }
        protected set { this.lastName = value; }
    }

    private Texture2D _avatarSmall;
    private string _lastPhoto50;
    public override Texture2D AvatarSmall
    {
        get
        {
            // A load starts when there is no texture yet, or when pic50 differs from the URL last
            // requested. After a profile update, the next read fetches again. Until the load
            // completes, the old texture or null is returned.
            if (_avatarSmall == null || pic50 != _lastPhoto50)
            {
                Debug.Log("Load avatar: " + pic50);
                AvatarLoader.LoadAvatar(pic50 + "?avatar.jpg", ref _avatarSmall, RiseChanged);
                // This records the URL that was requested, not whether the load succeeded, so a
                // failed URL is not retried on every read.
                _lastPhoto50 = pic50;
            }
            return _avatarSmall;
        }
    }

    private Texture2D _avatarBig;
    private string _lastPhoto100;
    public override Texture2D AvatarBig
    {
        get
        {
            // This is the same check as AvatarSmall, keyed on pic128 and _lastPhoto100.
            if (_avatarBig == null || pic128 != _lastPhoto100)
            {
                AvatarLoader.LoadAvatar(pic128 + "?avatar.jpg", ref _avatarBig, RiseChanged);
                _lastPhoto100 = pic128;
            }
            return _avatarBig;
        }
    }
}

[Serializable]
public class MMUserLocation
{
    public MMUserLocationCountry country;
    public MMUserLocationRegion region;
    public MMUserLocationCity city;
}

[Serializable]
public class MMUserLocationCity
{
    public string id;
    public string name;
}

[Serializable]
public class MMUserLocationCountry
{
    public string id;
    public string name;
}

[Serializable]
public class MMUserLocationRegion
{
    public string id;
    public string name;
}
