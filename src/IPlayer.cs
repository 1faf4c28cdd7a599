/// <summary>
/// A crew member of the shelter; PlayerStatus implements it.
/// </summary>
public interface IPlayer {
}
