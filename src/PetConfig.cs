// one row of the PetConfig data file
public class PetConfig
{
    public int id;
    public int payConfigId;
    public string skillDescription;
    // skill cooldown in seconds for each evolve level
    public int[] skillCD;
}
