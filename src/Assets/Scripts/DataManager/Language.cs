// Stored by name in the "Language" pref. Each language reads its own attribute of Data/StringData.
public enum Language
{
    English = 0,
    Kor = 1,
    Fra = 2,
    Deu = 3,
    Esp = 4,
    EspK = 5,
    Ita = 6,
    Por = 7,
    ChiC = 8,
    ChiB = 9,
}
