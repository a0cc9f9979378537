using System.IO;
using UnityEngine;

namespace MelriRo.Logic.Save
{
    /// <summary>
    /// 存档系统：常驻，Awake 时读取，每部分一个 json 文件
    /// </summary>
    public class SaveInfoSystem : MonoBehaviour
    {
        public static SaveInfoSystem Instance { get; private set; }

        public SaveInfo_Date SaveInfo_Date { get; private set; } = new SaveInfo_Date();
        public SaveInfo_Money SaveInfo_Money { get; private set; } = new SaveInfo_Money();
        public SaveInfo_ObjectLevel SaveInfo_ObjectLevel { get; private set; } = new SaveInfo_ObjectLevel();
        public SaveInfo_Mervel SaveInfo_Mervel { get; private set; } = new SaveInfo_Mervel();
        public SaveInfo_SystemSetting SaveInfo_SystemSetting { get; private set; } = new SaveInfo_SystemSetting();

        private string SavePath => Path.Combine(Application.persistentDataPath, "Save");

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Load(SaveInfo_Date, nameof(SaveInfo_Date));
            Load(SaveInfo_Money, nameof(SaveInfo_Money));
            Load(SaveInfo_ObjectLevel, nameof(SaveInfo_ObjectLevel));
            Load(SaveInfo_SystemSetting, nameof(SaveInfo_SystemSetting));
            // 成就逐条读取，保留各条的子类
            foreach (var mervelInfo in SaveInfo_Mervel.mervelInfos)
            {
                Load(mervelInfo, mervelInfo.id);
            }
        }

        public void SaveData()
        {
            Save(SaveInfo_Date, nameof(SaveInfo_Date));
            SaveMoney();
            SaveObjectLevel();
            SaveMervel();
            SaveSystemSetting();
        }

        public void SaveMoney() => Save(SaveInfo_Money, nameof(SaveInfo_Money));

        public void SaveObjectLevel() => Save(SaveInfo_ObjectLevel, nameof(SaveInfo_ObjectLevel));

        public void SaveSystemSetting() => Save(SaveInfo_SystemSetting, nameof(SaveInfo_SystemSetting));

        public void SaveMervel()
        {
            foreach (var mervelInfo in SaveInfo_Mervel.mervelInfos)
            {
                Save(mervelInfo, mervelInfo.id);
            }
        }

        private void Load(object _saveInfo, string _fileName)
        {
            string path = Path.Combine(SavePath, _fileName + ".json");
            if (File.Exists(path))
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(path), _saveInfo);
            }
        }

        private void Save(object _saveInfo, string _fileName)
        {
            Directory.CreateDirectory(SavePath);
            File.WriteAllText(Path.Combine(SavePath, _fileName + ".json"), JsonUtility.ToJson(_saveInfo));
        }
    }
}
