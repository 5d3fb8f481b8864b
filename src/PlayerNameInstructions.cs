public enum PlayerNameInstructions
{
   NONE,
   GENERATE
}
