using UnityEngine;

public class PlayerName : MonoBehaviour
{
   #region Const fields

   public const string DEFAULT_PLAYER_NAME = "Player";
   public const string PLAYER_NAME_PREFIX = "Player.Name";

   #endregion

   #region Serialized fields

   public PlayerNameInstructions _instructions;

   #endregion

   #region Private fields

   private string _name;
   public bool _affectPhotonPlayerName = true;

   #endregion

   #region Properties

   public string Name
   {
      get { return _name; }
      private set
      {
         _name = value;
         OnNameChanged(_name);
      }
   }

   #endregion

   #region Unity methods

   void Awake()
   {
      Load();
   }

   #endregion

   #region Private methods

   private void OnNameChanged(string newName)
   {
      if(_affectPhotonPlayerName)
         PhotonNetwork.playerName = newName;
   }

   #endregion

   #region Public methods

   public void Load()
   {
      if (PlayerPrefsExtended.HasKey(PLAYER_NAME_PREFIX))
      {
         Name = PlayerPrefsExtended.GetString(PLAYER_NAME_PREFIX);
         return;
      }
      switch (_instructions)
      {
         case PlayerNameInstructions.GENERATE:
            GenerateName();
            break;
      }
   }

   private void GenerateName()
   {
      string playerName = "玩家";
      int randomNum = UnityEngine.Random.Range(0, 9999);
      playerName = playerName + randomNum;
      SetName(playerName);
   }

   public void SetName(string playerName)
   {
      Name = playerName;
      Save();
   }

   public void Save()
   {
      PlayerPrefsExtended.SetString(PLAYER_NAME_PREFIX, Name);
   }

   #endregion
}
