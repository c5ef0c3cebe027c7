/*
 * Links a matter file number to a message key; both stay null after the parameterless constructor.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Read
{
    public class RvMessageRef
    {
        public string FileNumber { get; private set; }
  
        public string MessageKey { get; private set; }
  
        public RvMessageRef() { }

        public RvMessageRef(string fileNumber, string messageKey)
        {
            FileNumber = fileNumber;
            MessageKey = messageKey;
        }
    }
}
