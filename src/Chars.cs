/// <summary>
/// Character identifiers; None comes first, so it is the zero default of any Chars field that is
/// never assigned.
/// </summary>
public enum Chars {
    None,
    horace,
    nymphadora,
    bellatrix,
    deatheater,
    dementor,
    dobby,
    dumbledore,
    fleur,
    grindelwald,
    hagrid,
    harry,
    harryquidditch,
    hermione,
    luna,
    madeye,
    malfoi,
    minerva,
    newt,
    quirrell,
    ron,
    seraphina,
    snape,
    tina,
    umbridge,
    voldemort
}
