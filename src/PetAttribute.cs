// a pet's skill as its evolve level (the pet item's level) makes it
public class PetAttribute
{
    public PetConfig m_Config;
    public int m_EvoLevel;

    public PetAttribute(PetConfig config, int evoLevel)
    {
        m_Config = config;
        m_EvoLevel = evoLevel;
    }

    public string GetSkillDescription()
    {
        return m_Config.skillDescription;
    }

    public int GetSkillCD(int evoLevel)
    {
        return m_Config.skillCD[System.Math.Min(System.Math.Max(evoLevel, 0), m_Config.skillCD.Length - 1)];
    }
}
