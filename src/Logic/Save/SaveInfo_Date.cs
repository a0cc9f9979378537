using System;

namespace MelriRo.Logic.Save
{
    [Serializable]
    public class SaveInfo_Date
    {
        public int date = 1;
    }
}
