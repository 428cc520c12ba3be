/// <summary>
/// Sends the level's last wave. It waits disabled on the MainCamera until HeroController gives it the
/// level's benemycount and enables it; otherwise it is EnemySpawner2.
/// </summary>
public class EnemySpawner1 : EnemySpawner2
{
}
