using UnityEngine;

// Estados de la partida: game es el mismo estado que play
public enum eGameState
{
    begin,
    play,
    pause,
    end,
    game = play
}

public enum eGameMode
{
    OneWay,
    TwoWay,
    Race
}

public enum eUpgradeType
{
    Engine,
    Brake,
    Handling
}

// Modos de giro y de aceleracion; Bottoms y Gesture son el modo de botones
public enum eInputMode
{
    turnAccelerometer,
    turnTouchButton,
    turnTouchArea,
    accelerateTouchArea,
    accelerateTouchButton,
    accelerateAutomatic,
    Bottoms = turnTouchButton,
    Gesture = accelerateTouchButton
}

public struct sInputMode
{
    public eInputMode turnMode;
    public eInputMode accelerateMode;
}

// MaxCars es la cantidad de motos
public enum ePlayerCarType
{
    CarXV750,
    CarXR600r,
    CarVespa,
    CarT100,
    CarDucati,
    CarRoadGlide,
    CarDucati1199,
    MaxCars
}

public enum ePlayerConductorType
{
    BikerMale,
    FatMale,
    SexyGirl
}

public enum eCarColor
{
    Azul
}

public enum eCamara
{
    Camara1,
    Camara2,
    MaxCamaras
}

public enum eRoadType
{
    RoadField,
    RoadFieldSem,
    RoadDesert2,
    RoadCity,
    RoadForest
}
