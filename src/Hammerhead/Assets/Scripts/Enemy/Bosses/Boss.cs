// Marks the three bosses (Hammerhead, Siren, Leviathan); nothing is called through it
public interface Boss {
}
