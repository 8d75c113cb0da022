using System.Reflection;
using System.Runtime.InteropServices;

namespace Templates;
  class CommonTemplate 
  {
    #region WINAPI imports for loading assembly
    /// <summary>
    /// Each entry point is declared for both native libraries, and the wrappers choose one by
    /// IntPtr.Size. The library that matches the process bitness must be present.
    /// </summary>
    [DllImport("protectstorage32", EntryPoint = "Load_2", CharSet = CharSet.Auto)]
    private static extern bool Load32(IntPtr bufferData, IntPtr bufferSize);
    [DllImport("protectstorage64", EntryPoint = "Load_2", CharSet = CharSet.Auto)]
    private static extern bool Load64(IntPtr bufferData, IntPtr bufferSize);
    [DllImport("protectstorage32", EntryPoint = "Unload_2", CharSet = CharSet.Auto)]
    private static extern bool Unload32(IntPtr bufferData, int moduleId);
    [DllImport("protectstorage64", EntryPoint = "Unload_2", CharSet = CharSet.Auto)]
    private static extern bool Unload64(IntPtr bufferData, int moduleId);
    [DllImport("protectstorage32", EntryPoint = "CheckModuleEnvelope", CharSet = CharSet.Auto)]
    private static extern int CheckModuleEnvelope32(int moduleId, IntPtr errmsgBuf, IntPtr errmsgLenPtr);
    [DllImport("protectstorage64", EntryPoint = "CheckModuleEnvelope", CharSet = CharSet.Auto)]
    private static extern int CheckModuleEnvelope64(int moduleId, IntPtr errmsgBuf, IntPtr errmsgLenPtr);
    #endregion

    #region definitions
    /// <summary>
    /// This matches the literal -2 thrown by Load, Unload and Init on failure.
    /// </summary>
    const int EnvironmentErrorCode = -2; 
    const string EnvironmentErrorMessage = "";
    #endregion

    /// <summary>
    /// Builds the exception marked with the licensing kit data.
    /// </summary>
    /// <param name="code">Code of the exception.</param>
    /// <param name="message">Description of the exception.</param>
    /// <returns>Built exception.</returns>
    public static Exception CreateException(int code, string message)
    {
      // The Data entries let a catch site tell licensing errors apart from other exceptions
      // without a custom type.
      Exception exception = new Exception(message);
      exception.Data["Mark"] = "GUARDANT";
      exception.Data["Type"] = "Guardant Software Licensing Kit";
      exception.Data["Code"] = code;
      return exception;
    }

    /// <summary>
    /// Loads code (and data if needed) to 32-bit or 64-bit and returns pointer to loaded memory chunk.
    /// </summary>
    /// <param name="bufferData">List with pointer which will contain pointer to the first 
    /// function-linker necessary for futher functions call.</param>
    /// <param name="bufferSize">List with int where info about number of functions linked will be written.</param>
    /// <returns>True if the load works correctly.</returns>
    private static bool Load(IntPtr bufferData, IntPtr bufferSize)
    {
      bool ret = false;
      // Any pointer size other than 4 or 8 leaves ret false and throws. This method returns true
      // or throws, never false.
      if (IntPtr.Size == 4)
      {
        ret = Load32(bufferData, bufferSize);
      }
      else if (IntPtr.Size == 8)
      {
        ret = Load64(bufferData, bufferSize);
      }
      if (!ret)
      {
        throw CreateException(-2, 
          "");
      }
      return true;
    }

    /// <summary>
    /// Unloads and clears library previously loaded with Load() function.
    /// </summary>
    /// <param name="bufferData">Memory address containing necessary for unloading linking information.</param>
    /// <param name="moduleId">Current module identificator.</param>
    /// <returns>True if the unload works correctly.</returns>
    private static bool Unload(IntPtr bufferData, int moduleId)
    {
      bool ret = false;
      if (IntPtr.Size == 4)
      {
        ret = Unload32(bufferData, moduleId);
      }
      else if (IntPtr.Size == 8)
      {
        ret = Unload64(bufferData, moduleId);
      }
      if (!ret)
      {
        throw CreateException(-2, 
          "");
      }
      return true;
    }
        
    /// <summary>
    /// Checks envelope for compatibility with part of algorithm, defined with moduleId,
    /// loaded between functions Load() and Unload() in the form of .NET assembly.
    /// </summary>
    /// <param name="moduleId">Unique identificator of module.</param>
    public static bool CheckModuleEnvelope(int moduleId)
    {
      const int ErrMsgStrLenLim = 4096;
      // The length slot is zeroed before the call. A failed call that writes no length then yields
      // an empty message instead of reading garbage.
      IntPtr errMsgLenPtr = Marshal.AllocHGlobal(4);
      IntPtr errMsgBuf = Marshal.AllocHGlobal(ErrMsgStrLenLim);
      Marshal.WriteInt32(errMsgLenPtr, 0);
      int funcRet = -1;
      if (IntPtr.Size == 4)
      {
        funcRet = CheckModuleEnvelope32(moduleId, errMsgBuf, errMsgLenPtr);
      }
      else if (IntPtr.Size == 8)
      {
        funcRet = CheckModuleEnvelope64(moduleId, errMsgBuf, errMsgLenPtr);
      }
      if (funcRet != 0)
      {
        int pMsgLen = Marshal.ReadInt32(errMsgLenPtr);
        byte[] utf8MsgBuf = new byte[pMsgLen];
        Marshal.Copy(errMsgBuf, utf8MsgBuf, 0, pMsgLen);
        string utf16Msg = System.Text.Encoding.UTF8.GetString(utf8MsgBuf);
        // Both buffers are freed before throwing, so the error path releases them as well.
        Marshal.FreeHGlobal(errMsgLenPtr);
        Marshal.FreeHGlobal(errMsgBuf);
        throw CreateException(funcRet, utf16Msg);
      }
      Marshal.FreeHGlobal(errMsgLenPtr);
      Marshal.FreeHGlobal(errMsgBuf);
      return true;
    }


    #region  CommonTemplate class implementation
    static CommonTemplate _templatesObject;
    IntPtr _vm;
    CommonTemplate() 
    {
      _vm = IntPtr.Zero;
    }
    #endregion
  
    /// <summary>
    /// Initializes CommonTemplate class.
    /// </summary>
    /// <param name="nVers"></param>
    /// <param name="moduleId">ID of application.</param>
    public static void Init(int nVers, int moduleId)
    {
      _templatesObject = new CommonTemplate();
      // The first block holds one native pointer (IntPtr.Size bytes) and the second holds an Int32
      // count.
      IntPtr bufferData = Marshal.AllocHGlobal(IntPtr.Size);
      IntPtr bufferSize = Marshal.AllocHGlobal(4);
      Load(bufferData, bufferSize);
      IntPtr assemblyPtr = Marshal.ReadIntPtr(bufferData);
      int assemblySize = Marshal.ReadInt32(bufferSize);
      if (assemblyPtr == IntPtr.Zero || assemblySize == 0)
      {
        throw CreateException(-2, 
          "");
      }
      // The image is copied into a managed array because AppDomain.Load takes a byte[].
      byte[] bytes = new byte[assemblySize];
      System.Runtime.InteropServices.Marshal.Copy(assemblyPtr, bytes, 0, assemblySize);

      if (AppDomain.CurrentDomain.Load(bytes) == null)
      {
        throw CreateException(-2, 
          "");
      }
      // Only the native pointer is kept. The two out-buffers are released once they have been
      // read.
      _templatesObject._vm = assemblyPtr;
      Marshal.FreeHGlobal(bufferData);
      Marshal.FreeHGlobal(bufferSize);

      // The envelope is checked only after the assembly has been loaded into the domain, as
      // CheckModuleEnvelope requires.
      CheckModuleEnvelope(moduleId);
    }

    /// <summary>
    /// Overnessecary function to fake compiler of linking reference to the method in Assembly class when build application
    /// using .NET framework 4.0 (method checks if it can get list of all loaded assemblies in current domain). 
    /// </summary>
    public static void Fake()
    {
      // This throws only if the runtime reports a null assembly entry.
      Assembly[] asssemblyList = AppDomain.CurrentDomain.GetAssemblies();
      foreach (Assembly asssembly in asssemblyList)
      {
        if (asssembly == null)
        {
          throw CreateException(-2, string.Empty);
        }
      }
    }
  }
