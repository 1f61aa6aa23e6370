/*
 * Declares early-bound .NET views of the Windows Firewall COM automation interfaces. The policy
 * exposes its rule collection, which can add a rule object, remove a rule by name and be
 * enumerated. Each rule exposes its name and application name, and through the second version it
 * also exposes its enabled flag. Every member is called through IDispatch, and the runtime
 * marshals strings as BSTRs and interfaces as COM interface pointers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// NetFwTypeLib 是 Win7 以上系统防火墙所使用的接口，管理系统防火墙设置
    /// 
    /// windows 防火墙的规则
    /// </summary>
    [Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwPolicy2
    {
        /// <summary>
        /// 获取当前宿主机所定义的防火墙规则
        /// </summary>
        [DispId(7)]
        INetFwRules Rules
        {
            // These are dispatch-only interfaces, so calls are bound by DispId and the DispIds
            // have to line up.
            [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// NetFwTypeLib.INetFwRule 表示一个防火墙规则
    /// </summary>
    [Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRule
    {
        /// <summary>
        /// 获取或设置规则名
        /// </summary>
        [DispId(1)]
        string Name
        {
            // The getter and setter share one DispId; IDispatch tells them apart as a property-get
            // or a property-put call.
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// 获取或设置应用
        /// </summary>
        [DispId(3)]
        string ApplicationName
        {
            [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    /// <summary>
    /// NetFwTypeLib.INetFwRule2 是对 INetFwRule 的扩展
    /// </summary>
    [Guid("9C27C8DA-189B-4DDE-89F7-8B39A316782C")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRule2 : INetFwRule
    {
        /// <summary>
        /// In .NET, COM interface inheritance is not flattened. The derived interface redeclares
        /// the inherited members with new, under the same DispIds.
        /// </summary>
        [DispId(1)]
        new string Name
        {
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(3)]
        new string ApplicationName
        {
            [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// 规则启用状态
        /// </summary>
        [DispId(14)]
        bool Enabled
        {
            // Enabled is only reachable through INetFwRule2, so a rule held as INetFwRule must be
            // cast to this interface first; the cast throws InvalidCastException if the COM object
            // does not support it.
            [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// NetFwTypeLib.INetFwRules 是对规则集的定义
    /// </summary>
    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRules : IEnumerable
    {
        /// <summary>
        /// Add takes the base INetFwRule type, so an INetFwRule2 object can be passed directly.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwRule rule);

        /// <summary>
        /// Removal is keyed by the rule's Name string rather than by the rule object.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string Name);

        /// <summary>
        /// DispId -4 is the standard COM enumeration id (DISPID_NEWENUM). The new declaration hides
        /// IEnumerable.GetEnumerator, and each item comes back as object that has to be cast to a
        /// rule interface.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
    }
}
