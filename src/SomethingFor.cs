/*
 * Opens like and rate pages for a game and records in PlayerPrefs that each page was opened, so
 * IsLiked and IsRated can report it later.
 */
using UnityEngine;

   public class SomethingFor
    {
         public static bool IsLiked()
        {
            // A missing key reads as 0, so this returns false until OpenLike runs.
            return PlayerPrefs.GetInt("SomethingForLiked") == 1;
        }

        public static bool IsRated()
        {
            return PlayerPrefs.GetInt("SomethingForRated") == 1;
        }

       public static void OpenLike (Games game)
        {
            AppsData.GoToLikeSite((int) game);

            PlayerPrefs.SetInt("SomethingForLiked", 1);
            PlayerPrefs.Save();
        }

        public static void OpenRate(Games game)
        {
            AppsData.GoToAppRate((int)game);

            PlayerPrefs.SetInt("SomethingForRated", 1);
            PlayerPrefs.Save();

        }
        
    }
