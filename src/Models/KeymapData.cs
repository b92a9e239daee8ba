/*
 * Holds a keymap as four profiles, each with a Normal layer and three Fn layers, and offers three
 * ways to move it around. The copy constructor takes over another keymap's profile values. CopyTo
 * writes the first 120 entries of every layer into another keymap's existing layers. ToString
 * renders all sixteen layers as nested text through ToolUtility.ConvertIntsToString.
 */
using PelreNor.Models.Definitions;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Text;

namespace PelreNor.Models
{
    public class KeymapData : BindableBase
    {
        public ProfileData Profile1;
        public ProfileData Profile2;
        public ProfileData Profile3;
        public ProfileData Profile4;

        /// <summary>
        /// Each profile starts as a freshly constructed ProfileData, so every layer has whatever
        /// default size and contents ProfileData gives it.
        /// </summary>
        public KeymapData()
        {
            Profile1 = new ProfileData();
            Profile2 = new ProfileData();
            Profile3 = new ProfileData();
            Profile4 = new ProfileData();
        }

        /// <summary>
        /// Takes the four profile values from the source as they are without copying individual
        /// entries, unlike CopyTo; a null source throws NullReferenceException.
        /// </summary>
        public KeymapData(KeymapData keymapData)
        {
            Profile1 = keymapData.Profile1;
            Profile2 = keymapData.Profile2;
            Profile3 = keymapData.Profile3;
            Profile4 = keymapData.Profile4;
        }

        /// <summary>
        /// Overwrites entries 0 through 119 of all 16 target layers in place, so the target keeps
        /// its own layer objects and anything holding them sees the new values; entries past 119
        /// are left untouched. Both keymaps need at least 120 entries in every layer, otherwise the
        /// indexing throws partway through with earlier indices already copied.
        /// </summary>
        public void CopyTo(KeymapData keymapData)
        {
            for (int i = 0; i < 120; i++)
            {
                keymapData.Profile1.Normal[i] = Profile1.Normal[i];
                keymapData.Profile1.WithFn1[i] = Profile1.WithFn1[i];
                keymapData.Profile1.WithFn2[i] = Profile1.WithFn2[i];
                keymapData.Profile1.WithFn3[i] = Profile1.WithFn3[i];

                keymapData.Profile2.Normal[i] = Profile2.Normal[i];
                keymapData.Profile2.WithFn1[i] = Profile2.WithFn1[i];
                keymapData.Profile2.WithFn2[i] = Profile2.WithFn2[i];
                keymapData.Profile2.WithFn3[i] = Profile2.WithFn3[i];

                keymapData.Profile3.Normal[i] = Profile3.Normal[i];
                keymapData.Profile3.WithFn1[i] = Profile3.WithFn1[i];
                keymapData.Profile3.WithFn2[i] = Profile3.WithFn2[i];
                keymapData.Profile3.WithFn3[i] = Profile3.WithFn3[i];

                keymapData.Profile4.Normal[i] = Profile4.Normal[i];
                keymapData.Profile4.WithFn1[i] = Profile4.WithFn1[i];
                keymapData.Profile4.WithFn2[i] = Profile4.WithFn2[i];
                keymapData.Profile4.WithFn3[i] = Profile4.WithFn3[i];
            }
        }

        /// <summary>
        /// Builds a brace-delimited dump: an outer KeymapData block holds one block per profile,
        /// and each profile block lists its layers as Normal, WithFn1, WithFn2, WithFn3 separated
        /// by commas. ConvertIntsToString decides how each layer's numbers are laid out.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.Append("KeymapData :{ \n");
            {
                result.Append("Profile1 :{ \n");

                result.Append("Normal : \n ");
                result.Append(ToolUtility.ConvertIntsToString(Profile1.Normal));
                result.Append(", WithFn1 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile1.WithFn1));
                result.Append(", WithFn2 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile1.WithFn2));
                result.Append(", WithFn3 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile1.WithFn3));
                result.Append("} \n");
            }

            {
                result.Append("Profile2 :{ \n");

                result.Append("Normal : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile2.Normal));
                result.Append(", WithFn1 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile2.WithFn1));
                result.Append(", WithFn2 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile2.WithFn2));
                result.Append(", WithFn3 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile2.WithFn3));
                result.Append("} \n");
            }

            {
                result.Append("Profile3 :{ \n");

                result.Append("Normal : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile3.Normal));
                result.Append(", WithFn1 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile3.WithFn1));
                result.Append(", WithFn2 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile3.WithFn2));
                result.Append(", WithFn3 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile3.WithFn3));
                result.Append("} \n");
            }

            {
                result.Append("Profile4 :{ \n");

                result.Append("Normal : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile4.Normal));
                result.Append(", WithFn1 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile4.WithFn1));
                result.Append(", WithFn2 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile4.WithFn2));
                result.Append(", WithFn3 : \n");
                result.Append(ToolUtility.ConvertIntsToString(Profile4.WithFn3));
                result.Append("}\n");
            }

            // Closes the outer KeymapData block opened at the start.
            result.Append("}\n");
            return result.ToString();
        }
    }
}
