/*
 * Holds one profile's keymap as four int arrays of 120 entries each: one for normal use and one
 * for each Fn press count. The class can copy a profile in two ways: into new arrays through the
 * copy constructor, or into an existing profile's arrays through CopyTo.
 */
using PelreNor.Models.Definitions;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// プロファイルのキーマップを保持するクラス
    /// </summary>
    public class ProfileData
    {
        /// <summary>
        /// 通常時のキー配列
        /// </summary>
        public int[] Normal;
        /// <summary>
        /// Fnキーを1回押下時のキー配列
        /// </summary>
        public int[] WithFn1;
        /// <summary>
        /// Fnキーを2回押下時のキー配列
        /// </summary>
        public int[] WithFn2;
        /// <summary>
        /// Fnキーを3回押下時のキー配列
        /// </summary>
        public int[] WithFn3;

        public ProfileData()
        {
            // Every layer gets 120 entries, and both the copy constructor and CopyTo loop over
            // exactly 120, so an array of another length would break them.
            Normal = new int[120];
            WithFn1 = new int[120];
            WithFn2 = new int[120];
            WithFn3 = new int[120];
        }

        /// <summary>
        /// Deep copy: allocates fresh arrays and copies the values, so edits to the new profile
        /// never reach the source; throws if the source is null or any of its arrays is shorter
        /// than 120.
        /// </summary>
        public ProfileData(ProfileData profileData)
        {
            Normal = new int[120];
            WithFn1 = new int[120];
            WithFn2 = new int[120];
            WithFn3 = new int[120];

            for(int i = 0; i < 120; i++)
            {
                Normal[i] = profileData.Normal[i];
                WithFn1[i] = profileData.WithFn1[i];
                WithFn2[i] = profileData.WithFn2[i];
                WithFn3[i] = profileData.WithFn3[i];
            }
        }

        /// <summary>
        /// Writes into the target's existing arrays rather than replacing them, so code holding
        /// those arrays sees the new values; the target must not be null and its arrays need at
        /// least 120 entries.
        /// </summary>
        public void CopyTo(ProfileData profileData)
        {
            for (int i = 0; i < 120; i++)
            {
                profileData.Normal[i] = Normal[i];
                profileData.WithFn1[i] = WithFn1[i];
                profileData.WithFn2[i] = WithFn2[i];
                profileData.WithFn3[i] = WithFn3[i];
            }
        }
    }
}
