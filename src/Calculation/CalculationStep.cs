/*
 * Holds one arithmetic step made of a start value, an operator and an input, and computes the end
 * value again each time EndValue is read.
 */
namespace Basis.Windows.Forms.Calculation
{
  class CalculationStep
  {
    private OperationTypes _Operator;
    private decimal _StartValue;
    private decimal _InputValue;
    private decimal _LastEndValue; //speichert für den Fall keiner Änderung den letzten berechneten Wert.

    public CalculationStep(decimal startvalue)
    {
      _Operator = OperationTypes.None;
      _StartValue = startvalue;
      _LastEndValue = _StartValue;
      _InputValue = 0;
    }

    public OperationTypes Operator
    {
      get
      {
        return _Operator;
      }
      set
      {
        _Operator = value;
      }
    }

    public decimal StartValue
    {
      get
      {
        return _StartValue;
      }
      set
      {
        _StartValue = value;
      }
    }

    public decimal InputValue
    {
      get
      {
        return _InputValue;
      }
      set
      {
        _InputValue = value;
      }
    }

    public decimal EndValue
    {
      get 
      {
        return Calculate();
      }
    }

    /// <summary>
    /// Starts from StartValue and applies Operator with InputValue, except that None ignores the
    /// start value and yields InputValue itself. For example, start 10 with Subtract and input 4
    /// gives 6, while None with input 4 gives 4.
    /// </summary>
    private decimal Calculate()
    {
      decimal result = StartValue;

      switch (Operator)
      {
        case OperationTypes.None:
          result = InputValue;
          break;
        case OperationTypes.Add:
          result += InputValue;
          break;
        case OperationTypes.Subtract:
          result -= InputValue;
          break;
        case OperationTypes.Divide:
          // A zero divisor leaves the result at StartValue instead of letting decimal division
          // throw DivideByZeroException.
          if (InputValue != decimal.Zero) result /= InputValue;
          break;

        case OperationTypes.Multiply:
          result *= InputValue;
          break;
      }
      // After this line _LastEndValue always equals result, so the method returns the value just
      // computed.
      if(result != _LastEndValue) _LastEndValue = result;

      return _LastEndValue;
    }
  }
}
