// Stand-in for the challenge server SDK's match model (VELMENIX.MultiPlayerCommunication.Model): the recorded data of one side of a match.
namespace VELMENIX.MultiPlayerCommunication.Model
{
    /// <summary>One player's recorded match, as text.</summary>
    public class Match
    {
        public string RawData { get; set; }
    }
}
