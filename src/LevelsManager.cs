namespace Evacuation
{
    public class LevelsManager
    {
        public struct LevelData
        {
            public string name;
            public int population;
            public float multiplier;
            public int cost;
            public bool[] itemsPresentList;
        }
        public LevelData[] levelDatabase;
        
        public void Load()
        {
            levelDatabase = new LevelData[12];
            LoadLevel1();
            LoadLevel2();
            LoadLevel3();
            LoadLevel4();
            LoadLevel5();
            LoadLevel6();
            LoadLevel7();
            LoadLevel8();
            LoadLevel9();
            LoadLevel10();
            LoadLevel11();
            LoadLevel12();
        }

        public void LoadLevel1()
        {
            levelDatabase[0].name = "New Esterbrook";
            levelDatabase[0].population = 800;
            levelDatabase[0].multiplier = 1.0f;
            levelDatabase[0].cost = 0;
            levelDatabase[0].itemsPresentList = new bool[22];
            levelDatabase[0].itemsPresentList[13] =  false;
            levelDatabase[0].itemsPresentList[9] = false;
            levelDatabase[0].itemsPresentList[4] = true;
            levelDatabase[0].itemsPresentList[15] = false;
            levelDatabase[0].itemsPresentList[0] = true;
            levelDatabase[0].itemsPresentList[1] = true;
            levelDatabase[0].itemsPresentList[7] = false;
            levelDatabase[0].itemsPresentList[11] = false;
            levelDatabase[0].itemsPresentList[5] = true;
            levelDatabase[0].itemsPresentList[14] = false;
            levelDatabase[0].itemsPresentList[10] = true;
            levelDatabase[0].itemsPresentList[2] = true;
            levelDatabase[0].itemsPresentList[8] = false;
            levelDatabase[0].itemsPresentList[12] = false;
            levelDatabase[0].itemsPresentList[3] = false;
            levelDatabase[0].itemsPresentList[16] = false;
            levelDatabase[0].itemsPresentList[6] = true;
            levelDatabase[0].itemsPresentList[19] = false;
            levelDatabase[0].itemsPresentList[18] = false;
            levelDatabase[0].itemsPresentList[20] = false;
            levelDatabase[0].itemsPresentList[21] = false;
            levelDatabase[0].itemsPresentList[17] = false;
        }

        public void LoadLevel2()
        {
            levelDatabase[1].name = "Sundale";
            levelDatabase[1].population = 700;
            levelDatabase[1].multiplier = 1.0f;
            levelDatabase[1].cost = 500;
            levelDatabase[1].itemsPresentList = new bool[22];
            levelDatabase[1].itemsPresentList[13] = false;
            levelDatabase[1].itemsPresentList[9] = true;
            levelDatabase[1].itemsPresentList[4] = true;
            levelDatabase[1].itemsPresentList[15] = false;
            levelDatabase[1].itemsPresentList[0] = true;
            levelDatabase[1].itemsPresentList[1] = true;
            levelDatabase[1].itemsPresentList[7] = true;
            levelDatabase[1].itemsPresentList[11] = true;
            levelDatabase[1].itemsPresentList[5] = true;
            levelDatabase[1].itemsPresentList[14] = false;
            levelDatabase[1].itemsPresentList[10] = true;
            levelDatabase[1].itemsPresentList[2] = true;
            levelDatabase[1].itemsPresentList[8] = true;
            levelDatabase[1].itemsPresentList[12] = false;
            levelDatabase[1].itemsPresentList[3] = false;
            levelDatabase[1].itemsPresentList[16] = false;
            levelDatabase[1].itemsPresentList[6] = true;
            levelDatabase[1].itemsPresentList[19] = false;
            levelDatabase[1].itemsPresentList[18] = false;
            levelDatabase[1].itemsPresentList[20] = false;
            levelDatabase[1].itemsPresentList[21] = false;
            levelDatabase[1].itemsPresentList[17] = false;
        }

        public void LoadLevel3()
        {
            levelDatabase[2].name = "Norvale";
            levelDatabase[2].population = 1100;
            levelDatabase[2].multiplier = 1.0f;
            levelDatabase[2].cost = 500;
            levelDatabase[2].itemsPresentList = new bool[22];
            levelDatabase[2].itemsPresentList[13] = false;
            levelDatabase[2].itemsPresentList[9] = false;
            levelDatabase[2].itemsPresentList[4] = true;
            levelDatabase[2].itemsPresentList[15] = false;
            levelDatabase[2].itemsPresentList[0] = true;
            levelDatabase[2].itemsPresentList[1] = true;
            levelDatabase[2].itemsPresentList[7] = true;
            levelDatabase[2].itemsPresentList[11] = true;
            levelDatabase[2].itemsPresentList[5] = true;
            levelDatabase[2].itemsPresentList[14] = false;
            levelDatabase[2].itemsPresentList[10] = false;
            levelDatabase[2].itemsPresentList[2] = true;
            levelDatabase[2].itemsPresentList[8] = true;
            levelDatabase[2].itemsPresentList[12] = false;
            levelDatabase[2].itemsPresentList[3] = false;
            levelDatabase[2].itemsPresentList[16] = false;
            levelDatabase[2].itemsPresentList[6] = true;
            levelDatabase[2].itemsPresentList[19] = false;
            levelDatabase[2].itemsPresentList[18] = false;
            levelDatabase[2].itemsPresentList[20] = true;
            levelDatabase[2].itemsPresentList[21] = false;
            levelDatabase[2].itemsPresentList[17] = true;
        }

        public void LoadLevel4()
        {
            levelDatabase[3].name = "Pladimo";
            levelDatabase[3].population = 960;
            levelDatabase[3].multiplier = 1.0f;
            levelDatabase[3].cost = 600;
            levelDatabase[3].itemsPresentList = new bool[22];
            levelDatabase[3].itemsPresentList[13] = true;
            levelDatabase[3].itemsPresentList[9] = true;
            levelDatabase[3].itemsPresentList[4] = true;
            levelDatabase[3].itemsPresentList[15] = false;
            levelDatabase[3].itemsPresentList[0] = true;
            levelDatabase[3].itemsPresentList[1] = true;
            levelDatabase[3].itemsPresentList[7] = true;
            levelDatabase[3].itemsPresentList[11] = true;
            levelDatabase[3].itemsPresentList[5] = true;
            levelDatabase[3].itemsPresentList[14] = true;
            levelDatabase[3].itemsPresentList[10] = false;
            levelDatabase[3].itemsPresentList[2] = true;
            levelDatabase[3].itemsPresentList[8] = true;
            levelDatabase[3].itemsPresentList[12] = true;
            levelDatabase[3].itemsPresentList[3] = true;
            levelDatabase[3].itemsPresentList[16] = true;
            levelDatabase[3].itemsPresentList[6] = true;
            levelDatabase[3].itemsPresentList[19] = true;
            levelDatabase[3].itemsPresentList[18] = true;
            levelDatabase[3].itemsPresentList[20] = true;
            levelDatabase[3].itemsPresentList[21] = true;
            levelDatabase[3].itemsPresentList[17] = true;
        }

        public void LoadLevel5()
        {
            levelDatabase[4].name = "Tritan";
            levelDatabase[4].population = 760;
            levelDatabase[4].multiplier = 3.0f;
            levelDatabase[4].cost = 700;
            levelDatabase[4].itemsPresentList = new bool[22];
            levelDatabase[4].itemsPresentList[13] = true;
            levelDatabase[4].itemsPresentList[9] = false;
            levelDatabase[4].itemsPresentList[4] = true;
            levelDatabase[4].itemsPresentList[15] = false;
            levelDatabase[4].itemsPresentList[0] = true;
            levelDatabase[4].itemsPresentList[1] = true;
            levelDatabase[4].itemsPresentList[7] = true;
            levelDatabase[4].itemsPresentList[11] = true;
            levelDatabase[4].itemsPresentList[5] = true;
            levelDatabase[4].itemsPresentList[14] = false;
            levelDatabase[4].itemsPresentList[10] = false;
            levelDatabase[4].itemsPresentList[2] = false;
            levelDatabase[4].itemsPresentList[8] = false;
            levelDatabase[4].itemsPresentList[12] = false;
            levelDatabase[4].itemsPresentList[3] = false;
            levelDatabase[4].itemsPresentList[16] = true;
            levelDatabase[4].itemsPresentList[6] = true;
            levelDatabase[4].itemsPresentList[19] = true;
            levelDatabase[4].itemsPresentList[18] = true;
            levelDatabase[4].itemsPresentList[20] = false;
            levelDatabase[4].itemsPresentList[21] = true;
            levelDatabase[4].itemsPresentList[17] = false;
        }

        public void LoadLevel6()
        {
            levelDatabase[5].name = "Espea";
            levelDatabase[5].population = 1500;
            levelDatabase[5].multiplier = 1.0f;
            levelDatabase[5].cost = 900;
            levelDatabase[5].itemsPresentList = new bool[22];
            levelDatabase[5].itemsPresentList[13] = true;
            levelDatabase[5].itemsPresentList[9] = false;
            levelDatabase[5].itemsPresentList[4] = true;
            levelDatabase[5].itemsPresentList[15] = false;
            levelDatabase[5].itemsPresentList[0] = true;
            levelDatabase[5].itemsPresentList[1] = true;
            levelDatabase[5].itemsPresentList[7] = true;
            levelDatabase[5].itemsPresentList[11] = true;
            levelDatabase[5].itemsPresentList[5] = true;
            levelDatabase[5].itemsPresentList[14] = true;
            levelDatabase[5].itemsPresentList[10] = true;
            levelDatabase[5].itemsPresentList[2] = false;
            levelDatabase[5].itemsPresentList[8] = true;
            levelDatabase[5].itemsPresentList[12] = false;
            levelDatabase[5].itemsPresentList[3] = true;
            levelDatabase[5].itemsPresentList[16] = true;
            levelDatabase[5].itemsPresentList[6] = false;
            levelDatabase[5].itemsPresentList[19] = true;
            levelDatabase[5].itemsPresentList[18] = false;
            levelDatabase[5].itemsPresentList[20] = true;
            levelDatabase[5].itemsPresentList[21] = false;
            levelDatabase[5].itemsPresentList[17] = true;
        }

        public void LoadLevel7()
        {
            levelDatabase[6].name = "Landen";
            levelDatabase[6].population = 1160;
            levelDatabase[6].multiplier = 2.0f;
            levelDatabase[6].cost = 1000;
            levelDatabase[6].itemsPresentList = new bool[22];
            levelDatabase[6].itemsPresentList[13] = true;
            levelDatabase[6].itemsPresentList[9] = true;
            levelDatabase[6].itemsPresentList[4] = true;
            levelDatabase[6].itemsPresentList[15] = false;
            levelDatabase[6].itemsPresentList[0] = true;
            levelDatabase[6].itemsPresentList[1] = true;
            levelDatabase[6].itemsPresentList[7] = false;
            levelDatabase[6].itemsPresentList[11] = true;
            levelDatabase[6].itemsPresentList[5] = true;
            levelDatabase[6].itemsPresentList[14] = true;
            levelDatabase[6].itemsPresentList[10] = true;
            levelDatabase[6].itemsPresentList[2] = true;
            levelDatabase[6].itemsPresentList[8] = true;
            levelDatabase[6].itemsPresentList[12] = true;
            levelDatabase[6].itemsPresentList[3] = true;
            levelDatabase[6].itemsPresentList[16] = true;
            levelDatabase[6].itemsPresentList[6] = false;
            levelDatabase[6].itemsPresentList[19] = true;
            levelDatabase[6].itemsPresentList[18] = true;
            levelDatabase[6].itemsPresentList[20] = false;
            levelDatabase[6].itemsPresentList[21] = false;
            levelDatabase[6].itemsPresentList[17] = true;
        }

        // AQUILIS
        public void LoadLevel8()
        {
            levelDatabase[7].name = "Aquilis";
            levelDatabase[7].population = 1450;
            levelDatabase[7].multiplier = 1.0f;
            levelDatabase[7].cost = 1100;
            levelDatabase[7].itemsPresentList = new bool[22];
            levelDatabase[7].itemsPresentList[13] = true;
            levelDatabase[7].itemsPresentList[9] = false;
            levelDatabase[7].itemsPresentList[4] = true;
            levelDatabase[7].itemsPresentList[15] = false;
            levelDatabase[7].itemsPresentList[0] = true;
            levelDatabase[7].itemsPresentList[1] = true;
            levelDatabase[7].itemsPresentList[7] = false;
            levelDatabase[7].itemsPresentList[11] = true;
            levelDatabase[7].itemsPresentList[5] = true;
            levelDatabase[7].itemsPresentList[14] = true;
            levelDatabase[7].itemsPresentList[10] = true;
            levelDatabase[7].itemsPresentList[2] = true;
            levelDatabase[7].itemsPresentList[8] = true;
            levelDatabase[7].itemsPresentList[12] = true;
            levelDatabase[7].itemsPresentList[3] = false;
            levelDatabase[7].itemsPresentList[16] = true;
            levelDatabase[7].itemsPresentList[6] = false;
            levelDatabase[7].itemsPresentList[19] = true;
            levelDatabase[7].itemsPresentList[18] = false;
            levelDatabase[7].itemsPresentList[20] = false;
            levelDatabase[7].itemsPresentList[21] = false;
            levelDatabase[7].itemsPresentList[17] = true;
        }



        public void LoadLevel9()
        {
            levelDatabase[8].name = "Clarkstown";
            levelDatabase[8].population = 400;
            levelDatabase[8].multiplier = 5.0f;
            levelDatabase[8].cost = 1200;
            levelDatabase[8].itemsPresentList = new bool[22];
            levelDatabase[8].itemsPresentList[13] = true;
            levelDatabase[8].itemsPresentList[9] = false;
            levelDatabase[8].itemsPresentList[4] = false;
            levelDatabase[8].itemsPresentList[15] = false;
            levelDatabase[8].itemsPresentList[0] = true;
            levelDatabase[8].itemsPresentList[1] = true;
            levelDatabase[8].itemsPresentList[7] = false;
            levelDatabase[8].itemsPresentList[11] = false;
            levelDatabase[8].itemsPresentList[5] = true;
            levelDatabase[8].itemsPresentList[14] = false;
            levelDatabase[8].itemsPresentList[10] = true;
            levelDatabase[8].itemsPresentList[2] = false;
            levelDatabase[8].itemsPresentList[8] = false;
            levelDatabase[8].itemsPresentList[12] = false;
            levelDatabase[8].itemsPresentList[3] = false;
            levelDatabase[8].itemsPresentList[16] = false;
            levelDatabase[8].itemsPresentList[6] = false;
            levelDatabase[8].itemsPresentList[19] = false;
            levelDatabase[8].itemsPresentList[18] = false;
            levelDatabase[8].itemsPresentList[20] = false;
            levelDatabase[8].itemsPresentList[21] = false;
            levelDatabase[8].itemsPresentList[17] = false;
        }

        public void LoadLevel10()
        {

            levelDatabase[9].name = "Theris";
            levelDatabase[9].population = 950;
            levelDatabase[9].multiplier = 3.0f;
            levelDatabase[9].cost = 1400;
            levelDatabase[9].itemsPresentList = new bool[22];
            levelDatabase[9].itemsPresentList[13] =  false;
            levelDatabase[9].itemsPresentList[9] = false;
            levelDatabase[9].itemsPresentList[4] = true;
            levelDatabase[9].itemsPresentList[15] = false;
            levelDatabase[9].itemsPresentList[0] = true;
            levelDatabase[9].itemsPresentList[1] = true;
            levelDatabase[9].itemsPresentList[7] = false;
            levelDatabase[9].itemsPresentList[11] = true;
            levelDatabase[9].itemsPresentList[5] = false;
            levelDatabase[9].itemsPresentList[14] = false;
            levelDatabase[9].itemsPresentList[10] = false;
            levelDatabase[9].itemsPresentList[2] = false;
            levelDatabase[9].itemsPresentList[8] = false;
            levelDatabase[9].itemsPresentList[12] = false;
            levelDatabase[9].itemsPresentList[3] = false;
            levelDatabase[9].itemsPresentList[16] = false;
            levelDatabase[9].itemsPresentList[6] = false;
            levelDatabase[9].itemsPresentList[19] = false;
            levelDatabase[9].itemsPresentList[18] = true;
            levelDatabase[9].itemsPresentList[20] = false;
            levelDatabase[9].itemsPresentList[21] = false;
            levelDatabase[9].itemsPresentList[17] = false;
        }

        public void LoadLevel11()
        {
            levelDatabase[10].name = "Kanagoji";
            levelDatabase[10].population = 1100;
            levelDatabase[10].multiplier = 3.0f;
            levelDatabase[10].cost = 1500;
            levelDatabase[10].itemsPresentList = new bool[22];
            levelDatabase[10].itemsPresentList[13] = true;
            levelDatabase[10].itemsPresentList[9] = true;
            levelDatabase[10].itemsPresentList[4] = true;
            levelDatabase[10].itemsPresentList[15] = false;
            levelDatabase[10].itemsPresentList[0] = true;
            levelDatabase[10].itemsPresentList[1] = true;
            levelDatabase[10].itemsPresentList[7] = true;
            levelDatabase[10].itemsPresentList[11] = true;
            levelDatabase[10].itemsPresentList[5] = true;
            levelDatabase[10].itemsPresentList[14] = true;
            levelDatabase[10].itemsPresentList[10] = true;
            levelDatabase[10].itemsPresentList[2] = true;
            levelDatabase[10].itemsPresentList[8] = true;
            levelDatabase[10].itemsPresentList[12] = true;
            levelDatabase[10].itemsPresentList[3] = true;
            levelDatabase[10].itemsPresentList[16] = true;
            levelDatabase[10].itemsPresentList[6] = true;
            levelDatabase[10].itemsPresentList[19] = true;
            levelDatabase[10].itemsPresentList[18] = true;
            levelDatabase[10].itemsPresentList[20] = false;
            levelDatabase[10].itemsPresentList[21] = false;
            levelDatabase[10].itemsPresentList[17] = false;
        }

        public void LoadLevel12()
        {
            levelDatabase[11].name = "Natoba";
            levelDatabase[11].population = 1130;
            levelDatabase[11].multiplier = 3.0f;
            levelDatabase[11].cost = 2000;
            levelDatabase[11].itemsPresentList = new bool[22];
            levelDatabase[11].itemsPresentList[13] = true;
            levelDatabase[11].itemsPresentList[9] = false;
            levelDatabase[11].itemsPresentList[4] = true;
            levelDatabase[11].itemsPresentList[15] = false;
            levelDatabase[11].itemsPresentList[0] = true;
            levelDatabase[11].itemsPresentList[1] = true;
            levelDatabase[11].itemsPresentList[7] = true;
            levelDatabase[11].itemsPresentList[11] = true;
            levelDatabase[11].itemsPresentList[5] = true;
            levelDatabase[11].itemsPresentList[14] = true;
            levelDatabase[11].itemsPresentList[10] = false;
            levelDatabase[11].itemsPresentList[2] = false;
            levelDatabase[11].itemsPresentList[8] = true;
            levelDatabase[11].itemsPresentList[12] = true;
            levelDatabase[11].itemsPresentList[3] = true;
            levelDatabase[11].itemsPresentList[16] = true;
            levelDatabase[11].itemsPresentList[6] = true;
            levelDatabase[11].itemsPresentList[19] = true;
            levelDatabase[11].itemsPresentList[18] = true;
            levelDatabase[11].itemsPresentList[20] = true;
            levelDatabase[11].itemsPresentList[21] = true;
            levelDatabase[11].itemsPresentList[17] = true;
        }
    }
}
