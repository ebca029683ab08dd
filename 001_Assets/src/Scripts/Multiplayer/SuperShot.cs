using System;

public class SuperShot
{
}
