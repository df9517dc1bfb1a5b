// Grade lives in DataStorage (SeriesInfoRowComponent.cs names it so); the other files use it unqualified.
global using DataStorage;
