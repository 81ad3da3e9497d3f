/*
 * Plain holder for one caption under a key, in Russian and English; both constructors leave every
 * property set, the default one to empty strings.
 */
namespace TellaVio.TimerSwitchOff
{
    public class Word
    {
        public Word()
        {
            Eng = "";
            Rus = "";
            Key = "";            
        }

        public Word(string key, string rus , string eng )
        { 
            Eng = eng;
            Rus = rus;
            Key = key;      
        }

        /// <summary>
        /// Every read builds a new Word with empty fields, so two reads never give the same
        /// instance.
        /// </summary>
        public static Word word
        {
            get{ return new Word(); }
        }

        public string Key { get; set; }

        public string Eng { get; set; }
        
        public string Rus { get; set; }
    }
}
