/*
 * Holds process-wide player game data: a level, a grade and five cohort strings, all kept in
 * static fields. Every NZPlayerGameData instance and every caller reads and writes the same
 * values. The constructor sets nothing. Level and grade start at 0 and each cohort starts as an
 * empty string until it is assigned.
 */
namespace GalraLin.SDK
{
    public class NZPlayerGameData
    {
        public NZPlayerGameData()

        {

        }

        private static int _level = 0;
        private static int _grade = 0;

        private static string _cohort1 = "";

        private static string _cohort2 = "";

        private static string _cohort3 = "";

        private static string _cohort4 = "";

        private static string _cohort5 = "";

        public static int level
        {
            get { return _level; }
            set { _level = value; }
        }

        public static int grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        /// <summary>
        /// All five cohort slots carry the same ResponseId "cohort". They are plain storage, and
        /// setting a value only changes the static field.
        /// </summary>
        [ResponseId("cohort")]
        public static string cohort1
        {
            get { return _cohort1; }
            set { _cohort1 = value; }
        }

        [ResponseId("cohort")]
        public static string cohort2
        {
            get { return _cohort2; }
            set { _cohort2 = value; }
        }

        [ResponseId("cohort")]
        public static string cohort3
        {
            get { return _cohort3; }
            set { _cohort3 = value; }
        }

        [ResponseId("cohort")]
        public static string cohort4
        {
            get { return _cohort4; }
            set { _cohort4 = value; }
        }

        [ResponseId("cohort")]
        public static string cohort5
        {
            get { return _cohort5; }
            set { _cohort5 = value; }
        }

    }

}
