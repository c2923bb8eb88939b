/*
 * Turns numeric chord and scale codes into display text by direct lookups in fixed tables, with no
 * range checks.
 */
using System;

namespace vguitar
{
    class cChordString
    {
        private String[] note = { "C ", "C#", "D ", "D#", "E ", "F ", "F#", "G ", "G#", "A ", "A#", "B " };

        public string get_chord1string(int chord1)
        {
            String[] str = { "-", "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
            // The table is shifted by one, so -1 gives "-", 0 gives "C" and 11 gives "B".
            return str[chord1 + 1];
        }
        public string get_chord2string(int chord2)
        {
            String[] str = { "M", "m", "6", "m6", "7", "m7", "Maj7", "mMaj7", "m7b5", "sus4", "7sus4", "mb5", "dim", "aug", "9", "m9", "69", "9#5", "9b5","7b9","7#9", "madd9", "mM9", "m69" };

            return str[chord2];
        }
        public string get_chord3string(int chord3)
        {
            String[] str = {"L", "M", "H" };
            return str[chord3];
        }

        public string get_pentaString(int penta, int lang)
        {
            String[,] str = {   {"---"                        ,"Major Scale 1"        , "Major Scale 2"        , "Major Scale 3"        , "Major Scale 4"        , "Major Scale 5"       , "Minor Scale 1"        , "Minor Scale 2"        , "Minor Scale 3"        , "Minor Scale 4"         , "Minor Scale 5" }  
                              , {"---"                        ,"メジャースケール 1"   , "メジャースケール 2"   , "メジャースケール 3"   , "メジャースケール 4"   , "メジャースケール 5"  , "マイナースケール 1"   , "マイナースケール 2"   , "マイナースケール 3"   , "マイナースケール 4"    , "マイナースケール 5" }    }; 
            // Row lang 0 is English and row 1 is Japanese. penta 0 gives "---", 1 to 5 give the
            // major scale positions and 6 to 10 the minor ones.
            return str[lang, penta];
        }
    }
}
