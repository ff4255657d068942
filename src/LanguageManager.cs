/*
 * Gives a key's text in the current language from a fixed English and Spanish table, using the
 * enum's value as the column index: English 0, Spanish 1. Load returns a new manager, which starts
 * in English because that is the enum's default value.
 */
using System.Collections.Generic;

public enum Language
{
    English,
    Spanish
}

public class LanguageManager
{
    public Language currentLanguage;

    //key -> { English, Spanish }
    private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
    {
        { "hard", new[] { "Hard", "Difícil" } },
        { "medium", new[] { "Medium", "Normal" } },
        { "easy", new[] { "Easy", "Fácil" } },
        { "credits", new[] { "Credits", "Créditos" } },
        { "record", new[] { "Best: ", "Récord: " } },
        { "menu", new[] { "Menu", "Menú" } },
        { "restart", new[] { "Restart", "Reiniciar" } },
        { "resume", new[] { "Resume", "Continuar" } },
        { "message", new[] { "You lasted", "Has aguantado" } },
        { "seconds", new[] { "seconds", "segundos" } },
        { "creditsMessage", new[] { "Code, art and music by the team.", "Código, arte y música del equipo." } },
        { "attack", new[] { "Throw a kunai", "Lanza un kunai" } },
        { "doubleJump", new[] { "Jump twice in the air", "Salta dos veces en el aire" } },
        { "noAds", new[] { "No ads", "Sin anuncios" } },
        { "lifes", new[] { "+3 lives", "+3 vidas" } },
        { "kunais", new[] { "+6 kunais", "+6 kunais" } },
        { "sign", new[] { "Sign in", "Iniciar sesión" } },
        { "log", new[] { "Log out", "Cerrar sesión" } },
        { "share", new[] { "Can you beat me?", "¿Puedes superarme?" } },
        { "newRecord", new[] { "New record!", "¡Nuevo récord!" } },
        { "shareEnd", new[] { "I ran", "He corrido" } }
    };

    public static LanguageManager Load()
    {
        return new LanguageManager();
    }

    public string GetString(string key)
    {
        // An unknown key throws KeyNotFoundException; every entry needs one string per Language,
        // in enum order, or a later language indexes past the end of the array.
        return texts[key][(int)currentLanguage];
    }
}
