/// <summary>
/// Mission kind of a level (PMapData.missionType). The first value means no mission; PetN counts the
/// pets of colour N (PBlockItem.value) that are cleared, Carrot and Vaccine those that leave the board
/// at the bottom, and the others the obstacles of that kind that are cleared.
/// </summary>
public enum EMission
{
    None,
    Pet1,
    Pet2,
    Pet3,
    Pet4,
    Pet5,
    Pet6,
    Carrot,
    Vaccine,
    Zombie,
    Seed,
    Virus,
    Bomb,
}
