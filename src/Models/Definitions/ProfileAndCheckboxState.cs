namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// One undo step of the keymap page: copies of the profile and of the checkbox states.
    /// </summary>
    public class ProfileAndCheckboxState
    {
        public ProfileData Profile;

        public bool PointingStickTap;

        public bool[] GesturePad;

        public ProfileAndCheckboxState(ProfileData profile, bool pointingStickTap, bool[] gesturePad)
        {
            Profile = new ProfileData(profile);
            PointingStickTap = pointingStickTap;
            GesturePad = (bool[])gesturePad.Clone();
        }
    }
}
