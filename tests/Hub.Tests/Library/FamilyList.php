<?xml version="1.0" encoding="utf-8"?>
<!-- Hand-made BIM library list (what the library's FamilyList.php answers) for stubs/LocalServer on port 8765:
     one family shown with the fixed grid columns, one with its own columns read from a CSV type list. -->
<VersoBIMobjectDatabase>
  <Families>
    <Family>
      <Category>Air handling units</Category>
      <Model>Unit R</Model>
      <Series>R</Series>
      <HEType>Rotary</HEType>
      <UnitSize>500</UnitSize>
      <CoilType>Water</CoilType>
      <InspectionSide>Left</InspectionSide>
      <AirFilter>F7</AirFilter>
      <Control>C5</Control>
      <Exchanger>Rotor</Exchanger>
      <Options>-</Options>
      <Description>Unit R 500</Description>
      <CostPerQuantity>1200</CostPerQuantity>
      <Picture>unit.png</Picture>
      <Path>http://127.0.0.1:8765/Unit.rfa?f=Unit.rfa</Path>
    </Family>
    <Family>
      <Category>Silencers</Category>
      <Model>Silencer</Model>
      <GridType>A</GridType>
      <Picture>silencer.png</Picture>
      <Path>http://127.0.0.1:8765/Silencer.rfa?f=Silencer.rfa</Path>
      <Parameters>
        <ShowGridParameters>
          <Parameter>d</Parameter>
          <Parameter>L</Parameter>
          <Parameter>Weight</Parameter>
        </ShowGridParameters>
        <URL>http://127.0.0.1:8765/Silencer.txt</URL>
      </Parameters>
    </Family>
  </Families>
</VersoBIMobjectDatabase>
